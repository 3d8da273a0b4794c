/*
 * Zenject signal with no payload; firing it only notifies subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class AdviceBoosterTriggeredSignal : Signal<AdviceBoosterTriggeredSignal>
    {
    }
}
