/*
 * Zenject signal type whose fire carries one UITabBehaviour to its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class ChangeTabSignal : Signal<ChangeTabSignal, UITabBehaviour>
    {
    }
}
