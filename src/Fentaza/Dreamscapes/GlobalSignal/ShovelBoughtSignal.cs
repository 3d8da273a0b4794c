/*
 * Zenject signal without a payload; subscribers receive only the notification.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class ShovelBoughtSignal : Signal<ShovelBoughtSignal>
    {
    }
}
