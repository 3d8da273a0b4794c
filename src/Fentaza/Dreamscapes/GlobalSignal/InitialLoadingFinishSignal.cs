/*
 * Zenject signal with no payload; firing it only notifies subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class InitialLoadingFinishSignal : Signal<InitialLoadingFinishSignal>
    {
    }
}
