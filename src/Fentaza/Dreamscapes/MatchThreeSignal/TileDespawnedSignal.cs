using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the despawned tile and the entity data of what despawned it.
    /// </summary>
    public class TileDespawnedSignal : Signal<TileDespawnedSignal, Tile, TileEntityData>
    {
    }
}
