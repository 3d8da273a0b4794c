/*
 * At special end turn, a water stream cell moves everything on it, tile and grid decorations, to
 * the next cell named in its data. It then waits for the tile to arrive and sets the next cell's
 * numb state. finishSpecial is false while this runs and becomes true once it is done. A game
 * state listener, registered in Start and removed in OnDestroy, resets the cell's moved flag.
 */
using Zenject;
using System.Collections;
using Fentaza.Dreamscapes;

public class WaterStream : EntityBehaviour, ISpecialEndTurn
{
    [Inject] private GameStateSignal _gameStateAfterSignal;
    [Inject] private MatchThreeBoard _board;

    protected GridTile grid;
    protected bool finishAnimating;

    public WaterStreamEntityData WaterStreamEntityData =>
        entityBehaviourData != null ? (WaterStreamEntityData) entityBehaviourData : null;

    public bool finishSpecial
    {
        get => finishAnimating;
        set => finishAnimating = value;
    }

    public int endTurnOrder { get { return SpecialEndTurnSortOrder.END_TURN_ORDER_WATER_STREAM; } }

    private void Start()
    {
        _gameStateAfterSignal.Listen(OnGameStateChanged);
    }

    private void OnDestroy()
    {
        _gameStateAfterSignal.Unlisten(OnGameStateChanged);
    }

    public override void SetEntityData(EntityBehaviourData en)
    {
        base.SetEntityData(en);
        grid = _board[en.col][en.row];
    }

    private void OnGameStateChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_PLAYER_CHOOSE)
        {
            // The per-turn moved flag is cleared whenever play returns to the player's turn.
            grid.IsMoved = false;
        }
    }

    public void OnSpecialEndTurn()
    {
        finishSpecial = false;
        var nextGrid = _board[WaterStreamEntityData.nextColumn][WaterStreamEntityData.nextRow];
        // Read before the move, so the wait knows whether a tile is on its way to the next cell.
        var willHaveTile = grid.HasTile();
        if (WaterStreamEntityData != null)
        {
            grid.MoveTileAndGridDecoratorsTo(nextGrid);
        }

        StartCoroutine(WaitForTileArrive(nextGrid, willHaveTile));
    }

    private IEnumerator WaitForTileArrive(GridTile targetGrid, bool willHaveTile)
    {
        if (targetGrid != null)
        {
            if (willHaveTile)
            {
                // Waits one frame at a time while the target cell is empty and still movable, and
                // stops waiting as soon as it becomes unmovable.
                while (!targetGrid.HasTile())
                {
                    if (targetGrid.IsMoveAble(true))
                    {
                        yield return null;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Numbs the target cell when it cannot move and un-numbs it otherwise.
            var numb = !targetGrid.IsMoveAble(true);
            targetGrid.SetNumb(numb, false);
        }

        if (targetGrid.HasTile())
        {
            targetGrid.tile.forceMove = false;
        }

        finishSpecial = true;
    }
}
