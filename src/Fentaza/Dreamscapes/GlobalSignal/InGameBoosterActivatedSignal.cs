/*
 * Zenject signal that passes one BoosterType value to each subscriber.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class InGameBoosterActivatedSignal : Signal<InGameBoosterActivatedSignal, BoosterType>
    {
    }
}
