using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the tutorial id and its result.
    /// </summary>
    public class TutorialFinishedSignal : Signal<TutorialFinishedSignal, string, AnalyticsConst.TutorialResult>
    {
    }
}
