/*
 * Zenject signal carrying nothing; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class LevelUpdateConditionSignal : Signal<LevelUpdateConditionSignal>
    {
    }
}
