using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    /// <summary>
    /// Carries the target state and how the window stack changes.
    /// </summary>
    public class ChangeWindowSignal : Signal<ChangeWindowSignal, UIState, EnumButtonBehavior>
    {
    }
}
