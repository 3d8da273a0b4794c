/*
 * Zenject signal that hands each subscriber one AnalyticsConst.BoosterRvRewardType value.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class BoosterRewardedAdsWatchSuccessfulSignal : Signal<BoosterRewardedAdsWatchSuccessfulSignal, AnalyticsConst.BoosterRvRewardType>
    {
    }
}
