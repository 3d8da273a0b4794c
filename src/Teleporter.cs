/*
 * A teleporter links a receiver cell to a spawner cell elsewhere on the board, and the board pool
 * treats it as the spawner for that spawner cell. When the spawner cell asks for a tile, the
 * receiver shrinks the tile on its own cell to nothing. The spawner then moves that cell's content
 * onto its own cell and grows the tile back. On each side, an isReceiving flag keeps a second
 * animation from starting while one is running.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class TeleportReceiver : EntityBehaviour
{
    private bool isReceiving;
    protected Teleporter _teleporter;

    public GridTile reservedGrid;
    private float receiveDuration = 0.1f;

    /// <summary>
    /// These forward to the reserved cell, so SetReservedGrid has to run before they are read.
    /// </summary>
    public bool CanBePulled => reservedGrid.CanBePulled;
    public bool ReadyToBePulled => reservedGrid.HasTile();
    public bool IsNumb => reservedGrid.isNumb;

    private void Awake()
    {
        _teleporter = GetComponentInParent<Teleporter>();
    }

    public void RequestedForGridTile()
    {
        // Requests that arrive while a shrink is running are ignored.
        if (reservedGrid != null && CanBePulled && !isReceiving)
        {
            StartCoroutine(SendToSpawner());
        }
    }

    public void SetReservedGrid(GridTile gridTile)
    {
        reservedGrid = gridTile;
        reservedGrid.lockPull = true;
        transform.position = reservedGrid.transform.position;
    }

    private IEnumerator SendToSpawner()
    {
        if (!isReceiving)
        {
            isReceiving = true;

            var tile = reservedGrid.tile;

            // The scale before shrinking is handed on to the spawner.
            var originScale = tile.transform.localScale;
            var targetScale = Vector3.zero;
            var timer = 0f;
            while (timer < 1)
            {
                // Progress reaches 1 after 0.1 s, which is about six frames at 60 fps.
                timer += Time.deltaTime / receiveDuration;
                tile.transform.localScale = Vector3.Lerp(originScale, targetScale, timer);
                yield return null;
            }

            tile.transform.localScale = targetScale;
            _teleporter.SendToSpawner(reservedGrid, originScale);
        }

        // Reached when the coroutine ends, after the hand-off to the spawner has been started.
        isReceiving = false;
    }
}

public class TeleportSpawner : EntityBehaviour
{
    private bool isReceiving;
    protected Teleporter _teleporter;

    public GridTile reservedGrid;
    private float receiveDuration = 0.1f;

    private void Awake()
    {
        _teleporter = GetComponentInParent<Teleporter>();
    }

    public void ReceiveTile(GridTile sender, Vector3 originScale)
    {
        if (!isReceiving)
        {
            StartCoroutine(ReceivingTile(sender, originScale));
        }
    }

    public void SetReservedGrid(GridTile gridTile)
    {
        reservedGrid = gridTile;
        transform.position = reservedGrid.transform.position;
    }

    private IEnumerator ReceivingTile(GridTile sender, Vector3 originScale)
    {
        if (!isReceiving)
        {
            isReceiving = true;

            var tile = sender.tile;
            // The tile grows back to unit scale, whatever scale was passed in.
            originScale = Vector3.one;
            var targetScale = Vector3.zero;
            
            // Moves the content of the receiver cell onto this spawner's cell, then shifts the
            // tile one world unit up.
            sender.TeleportContentTo(reservedGrid);
            tile.transform.position += Vector3.up;
            
            var timer = 0f;
            while (timer < 1)
            {
                timer += Time.deltaTime / receiveDuration;
                // The tile can be gone before the growth finishes, so it is checked on every step.
                if (tile != null)
                {
                    tile.transform.localScale = Vector3.Lerp(targetScale, originScale, timer);
                }
                yield return null;
            }

            if (tile != null)
            {
                tile.transform.localScale = originScale;
            }
        }

        isReceiving = false;
    }
}

public class Teleporter : EntityBehaviour, ITileSpawner
{
    [Inject] private MatchThreeBoard _board;
    [Inject] private BoardPool _boardPool;
    public TeleportReceiver teleportReceiver;
    public TeleportSpawner teleportSpawner;

    public TeleporterData TeleporterData =>
        entityBehaviourData != null ? (TeleporterData) entityBehaviourData : null;

    private void Reset()
    {
        // Looks up the two children by these exact names.
        teleportReceiver = transform.Find("Teleport Receiver").GetComponent<TeleportReceiver>();
        teleportSpawner = transform.Find("Teleport Spawner").GetComponent<TeleportSpawner>();
    }

    /// <summary>
    /// With a tile on the receiver cell, returns whether that tile can be pulled, and starts the
    /// transfer only when grid is the spawner's cell. With the receiver cell empty, returns true
    /// unless that cell is numb.
    /// </summary>
    public bool RespawnTileForGrid(GridTile grid)
    {
        if (teleportReceiver.ReadyToBePulled)
        {
            if (teleportReceiver.CanBePulled)
            {
                if (grid.Equals(teleportSpawner.reservedGrid))
                {
                    RequestForGrid();
                }

                return true;
            }
            return false;
        }
        else
        {
            return !teleportReceiver.IsNumb;
        }
    }

    public override void SetEntityData(Fentaza.Dreamscapes.EntityBehaviourData en)
    {
        base.SetEntityData(en);
        // Each end gets fresh grid entity data. The receiver is placed on the teleporter's own
        // cell and the spawner on the column and row given in the teleporter data.
        teleportReceiver.SetEntityData(new GridEntityData());
        teleportReceiver.SetReservedGrid(_board[en.col][en.row]);

        teleportSpawner.SetEntityData(new GridEntityData());
        teleportSpawner.SetReservedGrid(_board[TeleporterData.spawnerColumn][TeleporterData.spawnerRow]);

        _boardPool.SetSpawnerOnGrid(_board[TeleporterData.spawnerColumn][TeleporterData.spawnerRow], this);
    }

    public void RequestForGrid()
    {
        teleportReceiver.RequestedForGridTile();
    }

    public void SendToSpawner(GridTile sentGrid, Vector3 originScale)
    {
        teleportSpawner.ReceiveTile(sentGrid, originScale);
    }
}
