using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the hasFocus value of OnApplicationFocus.
    /// </summary>
    public class OnApplicationFocusSignal : Signal<OnApplicationFocusSignal, bool>
    {
    }
}
