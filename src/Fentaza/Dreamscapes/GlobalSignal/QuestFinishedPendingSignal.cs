/*
 * Zenject signal without arguments; firing it only notifies its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class QuestFinishedPendingSignal : Signal<QuestFinishedPendingSignal>
    {
    }
}
