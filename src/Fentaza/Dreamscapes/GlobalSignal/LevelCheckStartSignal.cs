/*
 * Zenject signal without a payload; firing it notifies subscribers only.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class LevelCheckStartSignal : Signal<LevelCheckStartSignal>
    {
    }
}
