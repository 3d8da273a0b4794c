/*
 * A Zenject signal carrying one bool: whether the main canvases show.
 */
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class SetMainCanvasVisibilitySignal : Signal<SetMainCanvasVisibilitySignal, bool>
    {
    }
}
