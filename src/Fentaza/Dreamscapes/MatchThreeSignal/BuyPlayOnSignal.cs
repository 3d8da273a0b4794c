/*
 * Zenject signal without arguments; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class BuyPlayOnSignal : Signal<BuyPlayOnSignal>
    {
    }
}
