/*
 * Zenject signal passing one ClickLogData object to each subscriber.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class ClickLogSignal : Signal<ClickLogSignal, ClickLogData>
    {
    }
}
