/*
 * Zenject signal without data; subscribers receive only the notification itself.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class GetRewardSignal : Signal<GetRewardSignal>
    {
    }
}
