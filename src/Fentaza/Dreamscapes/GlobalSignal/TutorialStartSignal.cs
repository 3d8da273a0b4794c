using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the tutorial id.
    /// </summary>
    public class TutorialStartSignal : Signal<TutorialStartSignal, string>
    {
    }
}
