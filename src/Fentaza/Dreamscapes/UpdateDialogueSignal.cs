/*
 * A Zenject signal with no payload; firing it only notifies subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class UpdateDialogueSignal : Signal<UpdateDialogueSignal>
    {
    }
}
