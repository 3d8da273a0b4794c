using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the two explosives that were combined.
    /// </summary>
    public class BombComboExecutedSignal : Signal<BombComboExecutedSignal, ExplosiveTile, ExplosiveTile>
    {
    }
}
