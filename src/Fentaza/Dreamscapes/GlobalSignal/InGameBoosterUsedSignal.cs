/*
 * Zenject signal that hands every subscriber a single BoosterType value.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class InGameBoosterUsedSignal : Signal<InGameBoosterUsedSignal, BoosterType>
    {
    }
}
