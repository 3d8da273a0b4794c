/*
 * Zenject signal type with no payload; subscribers only learn it fired.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class PlayerLoseSignal : Signal<PlayerLoseSignal>
    {
    }
}
