/*
 * A gnome covers a width-by-height block of board cells and tracks those cells that hold a
 * destroyable grid decoration. It listens for grid despawn signals. When a signalled cell is
 * tracked and no longer holds such a decoration, the gnome drops it. Once no tracked cells remain,
 * it respawns its goal object, fires its despawn signal and destroys itself. Its important target
 * is a random tracked cell.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class Gnome : EntityBehaviour, IImportantGrid
{
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject(Id = "GridDespawned")] private GridSignal _gridDespawnedSignal;
    [Inject(Id = "GoalObjectDespawned")] private GoalObjectSignal _gnomeDespawnedSignal;
    [Inject] private MatchThreeBoard _board;
    [Inject] private BoardPool _boardPool;
    [Inject] private GoalObjectPool _goalObjectPool;

    private List<GridTile> grids;
    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        grids = new List<GridTile>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        _gridDespawnedSignal.Listen(RemoveGrid);
    }

    private void OnDestroy()
    {
        _boardPool.RemoveSpecialTile(this);
    }

    public int GetGridCount()
    {
        // Counts the whole block, tracked or not; a 2-by-3 gnome gives 6.
        return entityBehaviourData.width * entityBehaviourData.height;
    }

    public override void SetEntityData(Fentaza.Dreamscapes.EntityBehaviourData en)
    {
        base.SetEntityData(en);
        RefreshPosition();

        var c = en.col;
        var r = en.row;
        var w = en.width;
        var h = en.height;

        // Walks columns c to c+w-1 and rows r to r+h-1; AddGrid skips cells without a destroyable
        // grid decoration.
        for (var i = c; i < c + w; i++)
        {
            for (var j = r; j < r + h; j++)
            {
                var grid = _board[i][j];
                AddGrid(grid);
            }
        }
    }

    private void RefreshPosition()
    {
        // Centres the gnome on its block: at column 2, row 4, 2 wide and 3 tall, it sits at column
        // 2.5, row 5.
        transform.position = _matchThreeSetting.GetFloatTilePosition(entityBehaviourData.col + (float) (entityBehaviourData.width - 1) / 2,
            entityBehaviourData.row + (float) (entityBehaviourData.height - 1) / 2);

        // Scale is the shorter side. The sprite is turned 90 degrees unless the block is taller
        // than wide, so square and wide gnomes are both rotated, and a 3-wide, 1-tall gnome gets
        // scale 1 on its side.
        var scaleTemp = Mathf.Min(entityBehaviourData.width, entityBehaviourData.height);
        if (entityBehaviourData.height > entityBehaviourData.width)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }

        Vector2 localScaleTemp = Vector2.one;
        localScaleTemp.x = scaleTemp;
        localScaleTemp.y = scaleTemp;
        transform.localScale = localScaleTemp;
    }

    public void AddGrid(GridTile grid)
    {
        // Covers calls made before Awake has built the list.
        if (grids == null)
        {
            grids = new List<GridTile>();
        }

        if (grid != null && grid.HasDestroyableGridDecoration())
        {
            grids.Add(grid);
        }
    }

    public void RemoveGrid(GridTile grid)
    {
        // A cell is dropped only once its destroyable decoration is gone; signals for untracked or
        // still-decorated cells are ignored.
        if (grid != null && !grid.HasDestroyableGridDecoration() && grids.Contains(grid))
        {
            grids.Remove(grid);
            if (grids.Count == 0)
            {
                // Unlistening before Destroy stops later signals from reaching the destroyed
                // gnome.
                _gridDespawnedSignal.Unlisten(RemoveGrid);

                _goalObjectPool.Respawn(transform, entityBehaviourData.entityData);
                _gnomeDespawnedSignal.Fire((IGoalObject) entityBehaviourData.entityData);
                Destroy(gameObject);
            }
        }
    }

    public GridTile ImportantTargetGrid
    {
        get
        {
            if (grids.Count > 0)
            {
                // Returns a fresh random pick on each read, or null once every cell has been
                // cleared.
                return grids[Random.Range(0, grids.Count)];
            }

            return null;
        }
    }

    public bool IsInGoal(List<GoalProgress> progress)
    {
        var q = progress.Count;
        for (var i = 0; i < q; i++)
        {
            if (progress[i].goal.dataTarget.Equals(entityBehaviourData.entityData))
            {
                return true;
            }
        }

        return false;
    }
}
