/*
 * Zenject signal passing an AnalyticsConst.BombType and an AnalyticsConst.BombSource to each
 * subscriber.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class BombDespawnedSignal : Signal<BombDespawnedSignal, AnalyticsConst.BombType, AnalyticsConst.BombSource>
    {
    }
}
