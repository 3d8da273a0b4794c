/*
 * Zenject signal with no payload; firing it only notifies its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class AnnouncementClickedSignal : Signal<AnnouncementClickedSignal>
    {
    }
}
