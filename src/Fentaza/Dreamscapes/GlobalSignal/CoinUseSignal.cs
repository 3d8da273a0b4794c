using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the coins spent and what they were spent on.
    /// </summary>
    public class CoinUseSignal : Signal<CoinUseSignal, int, AnalyticsConst.CoinUsageGoal>
    {
    }
}
