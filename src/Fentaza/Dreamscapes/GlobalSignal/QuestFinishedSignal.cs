/*
 * Zenject signal carrying no data; subscribers learn only that it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class QuestFinishedSignal : Signal<QuestFinishedSignal>
    {
    }
}
