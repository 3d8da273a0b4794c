/*
 * Zenject signal whose one CurrencyEnum argument names the changed currency.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class CurrencyChangedSignal : Signal<CurrencyChangedSignal, CurrencyEnum>
    {
    }
}
