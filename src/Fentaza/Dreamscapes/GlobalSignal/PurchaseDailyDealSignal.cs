/*
 * Zenject signal that passes one DailyDealData object to each subscriber.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class PurchaseDailyDealSignal : Signal<PurchaseDailyDealSignal, DailyDealData>
    {
    }
}
