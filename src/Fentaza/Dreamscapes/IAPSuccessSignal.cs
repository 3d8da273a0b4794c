/*
 * Zenject signal carrying an IAPPrizeData: product id and its prizes.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class IAPSuccessSignal : Signal<IAPSuccessSignal, IAPPrizeData>
    {
    }
}
