using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the tile and whether it is now picked.
    /// </summary>
    public class TilePickedSignal : Signal<TilePickedSignal, Tile, bool>
    {
    }
}
