using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries where the bonus moves came from and how many.
    /// </summary>
    public class AddBonusMoveSignal : Signal<AddBonusMoveSignal, AnalyticsConst.AddBonusMoveSource, int>
    {
    }
}
