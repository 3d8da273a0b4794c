/*
 * Zenject signal carrying nothing; firing it notifies subscribers only.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class ShovelUsedSignal : Signal<ShovelUsedSignal>
    {
    }
}
