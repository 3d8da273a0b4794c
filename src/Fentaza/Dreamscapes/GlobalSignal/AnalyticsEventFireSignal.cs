using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the name of each analytics event sent.
    /// </summary>
    public class AnalyticsEventFireSignal : Signal<AnalyticsEventFireSignal, string>
    {
    }
}
