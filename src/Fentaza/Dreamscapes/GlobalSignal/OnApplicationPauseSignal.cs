using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the pauseStatus value of OnApplicationPause.
    /// </summary>
    public class OnApplicationPauseSignal : Signal<OnApplicationPauseSignal, bool>
    {
    }
}
