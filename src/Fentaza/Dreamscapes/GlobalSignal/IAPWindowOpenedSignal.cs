using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries where the shop window was opened from.
    /// </summary>
    public class IAPWindowOpenedSignal : Signal<IAPWindowOpenedSignal, AnalyticsConst.IAPSource>
    {
    }
}
