/*
 * Zenject signal without arguments; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class InitialLoadingStartSignal : Signal<InitialLoadingStartSignal>
    {
    }
}
