/*
 * Zenject signal with no payload; subscribers get only the notification.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class IntroCutsceneFinishedSignal : Signal<IntroCutsceneFinishedSignal>
    {
    }
}
