/*
 * Zenject signal with no arguments; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class SplashPlayButtonClickedSignal : Signal<SplashPlayButtonClickedSignal>
    {
    }
}
