/*
 * Zenject signal carrying an IAPOfferData: offer type, bundle id, schedule id.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class IAPOfferSignal : Signal<IAPOfferSignal, IAPOfferData>
    {
    }
}
