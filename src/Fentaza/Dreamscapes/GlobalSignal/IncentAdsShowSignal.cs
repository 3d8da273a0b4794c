using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the coin reward of the rewarded ad shown.
    /// </summary>
    public class IncentAdsShowSignal : Signal<IncentAdsShowSignal, int>
    {
    }
}
