using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the kind of social request sent and how many friends got it.
    /// </summary>
    public class SendSocialEventSignal : Signal<SendSocialEventSignal, AnalyticsConst.SocialEventType, int>
    {
    }
}
