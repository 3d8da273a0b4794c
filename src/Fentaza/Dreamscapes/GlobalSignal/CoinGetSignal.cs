using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the coins gained and where they came from.
    /// </summary>
    public class CoinGetSignal : Signal<CoinGetSignal, int, AnalyticsConst.CoinSource>
    {
    }
}
