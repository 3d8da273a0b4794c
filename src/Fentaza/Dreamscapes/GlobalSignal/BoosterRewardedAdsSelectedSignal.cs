/*
 * Zenject signal carrying no data; firing it just notifies subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class BoosterRewardedAdsSelectedSignal : Signal<BoosterRewardedAdsSelectedSignal>
    {
    }
}
