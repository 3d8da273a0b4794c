/*
 * Declares a Zenject signal type that carries a string and a bool.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class FinishDialogueSignal : Signal<FinishDialogueSignal, string, bool>
    {
        
    }
}
