using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the kind of social request received and how many are waiting.
    /// </summary>
    public class ReceiveSocialEventSignal : Signal<ReceiveSocialEventSignal, AnalyticsConst.SocialEventType, int>
    {
    }
}
