using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries whether the player accepted the advice and whether it offered a buy or a use.
    /// </summary>
    public class AdviceBoosterResponseSignal : Signal<AdviceBoosterResponseSignal, bool, AdviceType>
    {
    }
}
