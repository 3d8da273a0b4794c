/*
 * A Zenject signal that carries no data; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class AddDialogueSignal : Signal<AddDialogueSignal>
    {
    }
}
