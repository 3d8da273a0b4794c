using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the two explosives that were combined and the cell the combo goes off at.
    /// </summary>
    public class BombComboExecutedSignal : Signal<BombComboExecutedSignal, ExplosiveTile, ExplosiveTile, GridTile>
    {
    }
}
