/*
 * Zenject signal type whose fire carries one Tile to its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    public class TileSpawnedSignal : Signal<TileSpawnedSignal, Tile>
    {
    }
}
