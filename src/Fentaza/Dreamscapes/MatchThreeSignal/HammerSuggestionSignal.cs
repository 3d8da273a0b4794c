/*
 * Zenject signal type whose fire carries one bool to its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class HammerSuggestionSignal : Signal<HammerSuggestionSignal, bool>
    {
    }
}
