/*
 * Zenject signal carrying no data; firing it just notifies listeners.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class IntroCutsceneBeginSignal : Signal<IntroCutsceneBeginSignal>
    {
    }
}
