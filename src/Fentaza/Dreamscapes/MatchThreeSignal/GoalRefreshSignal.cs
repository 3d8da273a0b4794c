using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the target of the goal whose count changed.
    /// </summary>
    public class GoalRefreshSignal : Signal<GoalRefreshSignal, AbstractAssetData>
    {
    }
}
