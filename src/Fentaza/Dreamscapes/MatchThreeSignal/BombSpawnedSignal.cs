/*
 * Zenject signal handing each subscriber an AnalyticsConst.BombType and an
 * AnalyticsConst.BombSource.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class BombSpawnedSignal : Signal<BombSpawnedSignal, AnalyticsConst.BombType, AnalyticsConst.BombSource>
    {
    }
}
