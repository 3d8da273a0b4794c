/*
 * A board cell that pulls only tiles matching desiredTileData, only from straight above and only
 * during animation. A matching tile assigned to it is force-despawned and not stored as its tile.
 */
using Zenject;

public class WayoutGrid : GridTile {
  [Inject]
  protected GameController _gameController;
  public TileData desiredTileData;

  protected override bool IsValidToPull(GridTile other)
  {
    return base.IsValidToPull(other) && other.HasTile() && other.tile.tileData.Equals(desiredTileData);
  }
  protected override void CheckOtherGrid()
  {
    if(_gameController.currentGameState == GameState.ON_ANIMATION && CheckTopGrid())
    {
      return;
    }
  }

  public override void AssignTile(Tile tile)
  {
    if (tile != null && tile.tileData.Equals(desiredTileData))
    {
      tile.ForceDespawnImmortal(true);
    }
  }
}
