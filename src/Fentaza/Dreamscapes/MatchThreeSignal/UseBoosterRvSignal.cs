using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries whether the loadout rewarded-ads bonus is in use.
    /// </summary>
    public class UseBoosterRvSignal : Signal<UseBoosterRvSignal, bool>
    {
    }
}
