/*
 * Zenject signal type whose fire carries one EntityBehaviour to its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class EntityDespawnedSignal : Signal<EntityDespawnedSignal, EntityBehaviour>
    {
    }
}
