/*
 * Zenject signal with no payload; subscribers only get the notification.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class ClaimDailyRewardSignal : Signal<ClaimDailyRewardSignal>
    {
    }
}
