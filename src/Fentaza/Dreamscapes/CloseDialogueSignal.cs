using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Carries the dialogue id and whether it was skipped.
    /// </summary>
    public class CloseDialogueSignal : Signal<CloseDialogueSignal, string, bool>
    {
    }
}
