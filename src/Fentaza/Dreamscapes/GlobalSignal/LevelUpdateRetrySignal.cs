/*
 * Zenject signal with no arguments; firing it just notifies listeners.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class LevelUpdateRetrySignal : Signal<LevelUpdateRetrySignal>
    {
    }
}
