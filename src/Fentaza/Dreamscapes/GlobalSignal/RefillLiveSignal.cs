/*
 * Zenject signal with no payload; firing it just notifies listeners.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class RefillLiveSignal : Signal<RefillLiveSignal>
    {
    }
}
