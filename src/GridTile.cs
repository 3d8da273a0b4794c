/*
 * One cell of the match-three board, holding at most one tile plus a stack of grid decorations
 * whose last entry counts as the top one. While pulling is enabled, the cell tries on every
 * physics step to fill itself from above. It tries the cell straight above (or its spawner), then
 * the top-left and top-right diagonals, and otherwise decides whether it is numb, meaning no
 * neighbour above could supply a tile; numb changes adjust the board pool's expected tile count.
 * Game-state signals feed a counter that switches pulling off while explosions or special effects
 * run. SetTile records and reparents an incoming tile, while AssignTile sets the current tile and
 * updates the pool's tiled count.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentaza.Dreamscapes;
using System;
using Zenject;

public class GridTile : EntityBehaviour, IImportantGrid
{
  #region INJECT FIELD
  [Inject]
  private GridInjectContainer gridInjectContainer;
  /// <summary>
  /// Every service comes through the one injected container, and these getters read it on each
  /// access.
  /// </summary>
  private BoardPool _boardPool { get { return gridInjectContainer._boardPool; } }
  private MatchThreeBoard grids { get { return gridInjectContainer.grids; } }
  private MatchThreeSetting _matchThreeSetting { get { return gridInjectContainer._matchThreeSetting; } }
  private MatchThreeAssets _matchThreeAsset { get { return gridInjectContainer._matchThreeAsset; } }
  private GridSignal _gridDespawnedSignal { get { return gridInjectContainer._gridDespawnedSignal; } }
  private GameStateBeforeSignal _gameStateBeforeSignal { get { return gridInjectContainer._gameStateBeforeSignal; } }
  private GameStateSignal _gameStateAfterSignal { get { return gridInjectContainer._gameStateAfterSignal; } }

  #endregion

  /// <summary>
  /// if this flag is activated, tile will not get pulled from anything (used by Wayout's grid)
  /// </summary>
  public bool lockPull;
  /// <summary>
  /// the specific tile
  /// </summary>
  [Header("Tile")]
  public Tile tile;
  /// <summary>
  /// the specific tile
  /// </summary>
  public Tile targetTile;

  #region PRIVATE PROPERTY
  protected Collider2D _collider2D;
  protected SpriteRenderer _spriteRenderer;
  protected GridBorder _gridBorder;
  #endregion
  /// <summary>
  /// Decides whether FixedUpdate pulls a tile on this step; SetEnablePull sets it together with
  /// pullStack.
  /// </summary>
  protected bool enablePull = true;

  #region PUBLIC PROPERTY & GETTER SETTER
  public List<GridDecoration> gridDecorationList { get; protected set;}
  public bool isNumb { get; protected set; }
  /// <summary>
  /// The getter returns null while no entity data is set, but the setter writes straight into
  /// entityBehaviourData and needs it present.
  /// </summary>
  public GridData gridData
  {
    get
    {
      if (entityBehaviourData != null)
      {
        return (GridData)entityBehaviourData.entityData;
      }
      return null;
    }
    set
    {
      entityBehaviourData.entityData = value;
    }
  }
  public int row
  {
    get { return entityBehaviourData.row; }
    set
    {
      entityBehaviourData.row = value;
    }
  }
  public int column
  {
    get { return entityBehaviourData.col; }
    set
    {
      entityBehaviourData.col = value;
    }
  }
  /// <summary>
  /// Set on a target cell by MoveTileAndGridDecoratorsTo. When an already-marked cell is itself
  /// moved on, its saved oldTile and oldGridDecorators are handed over instead of what it just
  /// received.
  /// </summary>
  [HideInInspector]
  public bool IsMoved;
  /// <summary>
  /// The target's tile and decoration list from just before another cell's content was moved into
  /// it.
  /// </summary>
  protected Tile oldTile;
  protected List<GridDecoration> oldGridDecorators;
  /// <summary>
  /// Counts outstanding disable requests; pulling resumes only once the count is back at zero.
  /// </summary>
  protected int pullStack = 0;

  public bool IsSpawner
  {
    get { return _tileSpawner != null; }
  }

  /// <summary>
  /// Subclasses can return false so that neighbours below never pull this cell's tile diagonally.
  /// </summary>
  public virtual bool ValidDiagonal { get { return true; } }
  public virtual bool CanBePulled
  {
    get
    {
      return IsMoveAble();
    }
  }

  #endregion
  #region MB FUNCTIONS
  protected virtual void Awake()
  {
    _collider2D = GetComponent<Collider2D>();
    _spriteRenderer = GetComponent<SpriteRenderer>();
    _gridBorder = GetComponent<GridBorder>();
    gridDecorationList = new List<GridDecoration>();
  }

  /// <summary>
  /// Subscribing here and unsubscribing in OnDestroy stops destroyed cells from reacting to
  /// game-state changes.
  /// </summary>
  protected virtual void Start()
  {
    _gameStateBeforeSignal.Listen(OnGameStateBeforeChanged);
    _gameStateAfterSignal.Listen(OnGameStateChanged);
  }

  private void FixedUpdate()
  {
    if (enablePull)
    {
      RequestTile();
    }
  }

  private void OnDestroy()
  {
    _gameStateBeforeSignal.Unlisten(OnGameStateBeforeChanged);
    _gameStateAfterSignal.Unlisten(OnGameStateChanged);
  }

  /// <summary>
  /// This handler re-enables pulling when leaving an explode or special-effect state, and
  /// OnGameStateChanged disables it when entering one. Each entry and exit therefore balance
  /// pullStack.
  /// </summary>
  private void OnGameStateBeforeChanged(GameState gameState, GameState nextGameState)
  {
    if (gameState == GameState.ON_EXPLODE || gameState == GameState.ON_SPECIAL_EFFECT)
    {
      SetEnablePull(true);
    }
  }
  private void OnGameStateChanged(GameState newGameState)
  {
    if (newGameState == GameState.ON_EXPLODE || newGameState == GameState.ON_SPECIAL_EFFECT)
    {
      SetEnablePull(false);
    }
  }
  #endregion
  #region PUBLIC FUNCTIONS
  /// <summary>
  /// Compares by reference with the asset's none definition; a none cell has its sprite and
  /// collider turned off in SetGridData.
  /// </summary>
  public bool IsNone()
  {
    return gridData == _matchThreeAsset.gridNone;
  }
  public virtual void SetGridEntityData(EntityBehaviourData enData)
  {
    SetEntityData(enData);
    if (!IsNone() && gridData != null)
    {
      _spriteRenderer.sprite = gridData.dataSprite;
    }
  }
  public void SetGridData(GridData gridData)
  {
    this.entityBehaviourData.entityData = gridData;
    if (!IsNone())
    {
      _spriteRenderer.enabled = true;
      // The sprite is picked by the sum column + row; for example, cell column 2, row 3 passes 5.
      _spriteRenderer.sprite = gridData.GetSprite(column + row);
      _spriteRenderer.sortingOrder = gridData.sortingIndex;
      _collider2D.enabled = gridData.interactable;
      if(gridData.borderData != null)
      {
        _gridBorder.SetBorder(gridData.borderData);
      }
    }
    else
    {
      _collider2D.enabled = false;
      _spriteRenderer.enabled = false;
    }
  }
  public void AddGridDecoration(GridDecoration gd)
  {
    // The new decoration becomes the last in the list, which IsInteractable and IsMoveAble treat
    // as the top one, so it decides the collider along with the grid itself.
    _collider2D.enabled = gridData.interactable || gd.gridDecorationData.interactable;
    gridDecorationList.Add(gd);
  }
  public void SetGridDecorations(List<GridDecoration> gdList, bool animate)
  {
    // The given list is taken over by reference rather than copied, so the source cell and this
    // cell can end up holding the same list object.
    this.gridDecorationList = gdList;
    var c = gridDecorationList.Count;
    for (int i = 0; i < c; i++)
    {
      // worldPositionStays is true, so each decoration keeps its place on screen and then either
      // glides over or snaps to the cell centre.
      gridDecorationList[i].transform.SetParent(transform, true);
      if (animate)
      {
        gridDecorationList[i].MoveToTargetPosition(transform.position);
      }
      else
      {
        gridDecorationList[i].transform.localPosition = Vector3.zero;
      }
    }
    if(gridDecorationList.Count > 0)
    {
      // Only the top decoration counts here; with an empty list the collider is left as it was.
      _collider2D.enabled = gridData.interactable || gridDecorationList[c - 1].gridDecorationData.interactable;
    }
    
  }


  /// <summary>
  /// Check if any gridDecorations on all tiles in grid is destroyable
  /// </summary>
  public bool HasDestroyableGridDecoration()
  {
    var gd = gridDecorationList.Find(x => x.IsDestroyable);
    return gd != null;
  }

  /// <summary>
  /// Check if the tile in this grid has any tile decoration
  /// </summary>
  public bool HasTileDecoration()
  {
    return HasTile() && tile.tileDecorations != null && tile.tileDecorations.Count > 0;
  }
  /// <summary>
  /// this function will activate the blocker to send new Tile
  /// </summary>
  public void SetEnablePull(bool pull, bool addStack = true)
  {
    // Two disable requests raise pullStack to 2. The first enable drops it to 1 and pulling stays
    // off; the second drops it to 0 and pulling resumes. With addStack false the counter is
    // untouched, so an enable only takes effect while the counter is already 0.
    if (addStack)
    {
      if (!pull)
      {
        pullStack++;
      }
      else
      {
        pullStack--;
        if (pullStack < 0)
        {
          Debug.Log("this may not happen");
          pullStack = 0;
        }
      }
    }
    if (pullStack == 0 && pull != false)
    {
      enablePull = pull;
    }
    else
    {
      enablePull = false;
    }
  }
  /// <summary>
  /// Despawn tile only
  /// </summary>
  /// <param name="gridOnly">despawn grid only, not tile</param>
  public bool Despawn(bool gridOnly = false)
  {
    // A tile carrying tile decorations blocks the whole despawn, including the grid decoration
    // below, and the method then returns false.
    if (!HasTileDecoration())
    {
      if (!gridOnly)
      {
        SetTile(null);
      }
      
      DespawnLastDecoration();
      return true;
    }
    return false;
  }
  /// <summary>
  /// Despawn last tile decoration
  /// </summary>
  public void DespawnLastDecoration()
  {
    int gcount = gridDecorationList.Count;
    if (gcount > 0)
    {
      GridDecoration gDec = null;
      // The search runs from the end, so the topmost destroyable decoration is hit first and
      // non-destroyable ones above it are skipped.
      for (int i = gcount - 1; i >= 0; i--)
      {
        if (gridDecorationList[i].IsDestroyable)
        {
          gDec = gridDecorationList[i];
          break;
        }
      }
      if (gDec != null)
      {
        bool isDespawned = gDec.TryDestroyDecoration();
        // The decoration stays in the list while it still has later stages, and the despawn signal
        // fires either way.
        if(isDespawned)
          gridDecorationList.Remove(gDec);

        _gridDespawnedSignal.Fire(this);
      }
    }

  }

  /// <summary>
  /// returns absolute distance between this grid and other grid
  /// </summary>
  public int GetGridDistance(GridTile other)
  {
    // Manhattan distance; for example, (1,1) to (3,4) gives 2 + 3 = 5.
    return Mathf.Abs(other.row - row) + Mathf.Abs(other.column - column);
  }

  public void SetCoordinate(int column, int row)
  {
    this.column = column;
    this.row = row;
    transform.position = _matchThreeSetting.GetTilePosition(this.column, this.row);
  }

  /// <summary>
  /// Only a real change touches the pool: becoming numb lowers expectedTileCount by one, and
  /// recovering raises it again. With init true the flag changes without adjusting the count.
  /// </summary>
  public void SetNumb(bool isNumb, bool init = false)
  {
    if (this.isNumb != isNumb)
    {
      this.isNumb = isNumb;
      if (!init)
      {
        if (this.isNumb)
        {
          _boardPool.expectedTileCount--;
        }
        else
        {
          _boardPool.expectedTileCount++;
        }
      }
    }
  }

  /// <summary>
  /// returns solution(s) if this grid is included in any match
  /// </summary>
  public Solution CheckMatch(bool includeSquare = false)
  {
    if (HasTile() && !IsNone())
    {
      return tile.CheckMatch(includeSquare);
    }
    return null;
  }

  /// <summary>
  /// Determine if this grid and its tile are interactable
  /// </summary>
  /// <returns>boolean value of interactable</returns>
  public bool IsInteractable()
  {
    // Either the grid or its top decoration can make the cell interactable, but a held tile that
    // is not interactable makes the whole cell non-interactable.
    bool gridInteractable = gridData.interactable;
    if(gridDecorationList.Count > 0)
    {
      gridInteractable = gridInteractable || gridDecorationList[gridDecorationList.Count - 1].gridDecorationData.interactable;
    }
    if (HasTile()){
      return tile.IsInteractable() && gridInteractable;
      }
    return gridInteractable;
  }
  /// <summary>
  /// Determine if this grid has tile
  /// </summary>
  /// <returns>boolean value of hasTile</returns>
  public virtual bool HasTile()
  {
    return tile != null;
  }
  /// <summary>
  /// Determine if this grid has target tile (when tile was moved to this grid)
  /// </summary>
  /// <returns>boolean value of hasTargetTile</returns>
  public bool HasTargetTile()
  {
    return targetTile != null;
  }

  /// <summary>
  /// Determine if this grid is side by side with other grid
  /// </summary>
  /// <param name="other">the other grid to be compared with</param>
  /// <returns>boolean value isAdjacent</returns>
  public bool IsGridAdjacent(GridTile other)
  {
    return Mathf.Abs(column - other.column) + Mathf.Abs(row - other.row) == 1;
  }
  /// <summary>
  /// Determine if this grid is diagonally next to other grid
  /// </summary>
  /// <param name="other">the other grid to be compared with</param>
  /// <returns>boolean value isDiagonalAdjecent</returns>
  public bool IsGridAdjacentDiagonal(GridTile other)
  {
    return Mathf.Abs(column - other.column) == 1 && Mathf.Abs(row - other.row) == 1;
  }

  /// <summary>
  /// Determine if this grid is moveable
  /// </summary>
  public virtual bool IsMoveAble(bool gridOnly = false, bool tileOnly = false)
  {
    // Either the grid or its top decoration can make the cell movable. gridOnly ignores the tile,
    // and tileOnly is passed through to the tile's own check.
    bool gridMoveable = gridData.moveable;
    if (gridDecorationList.Count > 0)
    {
      gridMoveable = gridMoveable || gridDecorationList[gridDecorationList.Count - 1].gridDecorationData.moveable;
    }
    if(HasTile() && !gridOnly)
    {
      return tile.IsMoveable(tileOnly) && gridMoveable;
    }
    return gridMoveable;
  }
  #endregion
  #region SPAWNER
  private ITileSpawner _tileSpawner;
  /// <summary>
  /// Determine whether this grid is a spawner and set its spawner
  /// </summary>
  /// <param name="tileSpawner">spawner definition</param>
  public void SetTileSpawner(ITileSpawner tileSpawner)
  {
    this._tileSpawner = tileSpawner;
  }
  #endregion
  #region TILE REQUEST & ASSIGNMENT
  protected virtual void RequestTile()
  {
    // A cell that already has a target tile, or that is not movable, does not pull.
    if (!HasTargetTile() && IsMoveAble())
    {
      CheckOtherGrid();
    }
  }

  protected virtual void CheckOtherGrid()
  {
    // The cell straight above has priority, and each diagonal is tried only when the previous
    // source fails. Any success clears numb; only when all fail does the cell reconsider whether
    // it is numb.
    if (CheckTopGrid())
    {
      SetNumb(false);
    }
    else if (CheckTopLeftGrid())
    {
      SetNumb(false);
    }
    else if (CheckTopRightGrid())
    {
      SetNumb(false);
    }
    else
    {
      CheckNumb();
    }
  }
  protected virtual bool IsValidToPull(GridTile other)
  {
    return IsGridAdjacent(other) && other.CanBePulled;
  }

  /// <summary>
  /// this grid check to pull tile straight from top grid
  /// </summary>
  protected bool CheckTopGrid()
  {
    if (IsSpawner)
    {
      // A spawner creates tiles for this cell instead of taking them from the cell above.
      return IsMoveAble() && _tileSpawner.RespawnTileForGrid(this);
    }
    else
    {
      GridTile topGrid = GetNeighbourGridFromArray(NeighbourDirection.TOP);
      if (topGrid != null)
      {
        bool isValidTopGrid;
        // A numb cell above cannot supply a tile, so it is not pulled from.
        isValidTopGrid = IsValidToPull(topGrid) && !topGrid.isNumb;
        return isValidTopGrid && RequestTileFromOtherGrid(topGrid);
      }
      return false;
    }
  }

  /// <summary>
  /// this grid check to pull tile from top left grid
  /// </summary>
  protected bool CheckTopLeftGrid()
  {
    GridTile topGrid = GetNeighbourGridFromArray(NeighbourDirection.TOP);
    if (topGrid != null)
    {
      GridTile topLeftGrid = topGrid.GetNeighbourGridFromArray(NeighbourDirection.LEFT);
      if (topLeftGrid != null)
      {
        bool isValidTopLeftGrid;
        isValidTopLeftGrid = IsGridAdjacentDiagonal(topLeftGrid) && topLeftGrid.HasTile() && topLeftGrid.IsMoveAble()
          && !topLeftGrid.isNumb && topLeftGrid.ValidDiagonal;
        if (isValidTopLeftGrid)
        {
          GridTile leftGrid = GetNeighbourGrid(NeighbourDirection.LEFT);
          // The diagonal pull is skipped while the left neighbour is an empty movable cell. The
          // true result still counts as served and clears numb for this cell.
          if(leftGrid != null && leftGrid.IsMoveAble(true) && !leftGrid.HasTile())
          {
            return true;
          }
          return RequestTileFromOtherGrid(topLeftGrid);
          
        }
        return false;
      }
    }
    return false;
  }

  /// <summary>
  /// this grid check to pull tile from top right grid
  /// </summary>
  protected bool CheckTopRightGrid()
  {
    GridTile topGrid = GetNeighbourGridFromArray(NeighbourDirection.TOP);
    if (topGrid != null)
    {
      GridTile topRightGrid = topGrid.GetNeighbourGridFromArray(NeighbourDirection.RIGHT);
      if (topRightGrid != null)
      {
        bool isValidTopRightGrid;
        isValidTopRightGrid = IsGridAdjacentDiagonal(topRightGrid) && topRightGrid.HasTile() && topRightGrid.IsMoveAble()
          && !topRightGrid.isNumb && topRightGrid.ValidDiagonal;
        if (isValidTopRightGrid)
        {
          GridTile rightGrid = GetNeighbourGrid(NeighbourDirection.RIGHT);
          // This mirrors the top-left case, holding back while the right neighbour is an empty
          // movable cell.
          if (rightGrid != null && rightGrid.IsMoveAble(true) && !rightGrid.HasTile())
          {
            return true;
          }
          return RequestTileFromOtherGrid(topRightGrid);
        }
        return false;
      }
    }
    return false;
  }
  
  /// <summary>
  /// An empty cell becomes numb only when no neighbour above, straight or diagonal, could supply a
  /// tile; any such neighbour makes it return early with no change. A numb cell is cleared again
  /// only by a tile arriving or by a successful pull in CheckOtherGrid.
  /// </summary>
  public void CheckNumb()
  {
    if (HasTile())
    {
      SetNumb(false);
    }
    else if (!isNumb)
    {
      bool isValidTop = false;
      bool isValidTopLeft = false;
      bool isValidTopRight = false;
      #region IS VALID TOP
      GridTile topGrid = GetNeighbourGridFromArray(NeighbourDirection.TOP);
      if (topGrid != null)
      {
        // Unlike the pull check, a blocker between the two cells also rules the cell above out
        // here.
        if (IsValidToPull(topGrid) && !topGrid.isNumb && !CheckBlockerBetweenGrid(topGrid))
        {
          isValidTop = true;
          return;
        }
      }
      #endregion
      #region IS VALID TOP LEFT
      if(topGrid != null)
      {
        GridTile topLeftGrid = topGrid.GetNeighbourGridFromArray(NeighbourDirection.LEFT);
        if (topLeftGrid != null)
        {
          // Unlike CheckTopLeftGrid, the diagonal neighbour does not need to hold a tile now, only
          // be movable and unblocked.
          bool topLeftCondition = IsGridAdjacentDiagonal(topLeftGrid) && topLeftGrid.IsMoveAble() && 
            !CheckBlockerBetweenGrid(topLeftGrid) && topLeftGrid.ValidDiagonal;
          if (topLeftCondition && !topLeftGrid.isNumb)
          {
            isValidTopLeft = true;
            return;
          }
        }
      }
      #endregion
      #region IS VALID TOP RIGHT
      if(topGrid != null)
      {
        GridTile topRightGrid = topGrid.GetNeighbourGridFromArray(NeighbourDirection.RIGHT);
        if (topRightGrid != null)
        {
          var topRightCondition = IsGridAdjacentDiagonal(topRightGrid) && topRightGrid.IsMoveAble()
            && !CheckBlockerBetweenGrid(topRightGrid) && topRightGrid.ValidDiagonal;
          if (topRightCondition && !topRightGrid.isNumb)
          {
            isValidTopRight = true;
            return;
          }
        }
      }
      #endregion
      bool noNeighbour = !isValidTop && !isValidTopLeft && !isValidTopRight;
      if (noNeighbour)
      {
        SetNumb(true);
      }
    }
  }

  public bool CheckBlockerBetweenGrid(GridTile other)
  {
    // Casts two axis-aligned segments against blockerMask. One runs vertically at the other cell's
    // x, the other horizontally at this cell's y, so together they trace an L-shaped path through
    // the corner. A hit on either leg counts as blocked, and for directly adjacent cells one leg
    // has zero length.
    var startPoint = transform.position;
    var targetPoint = other.transform.position;
    startPoint.x = targetPoint.x;
    var vertical = Physics2D.Linecast(startPoint, targetPoint, (int)_matchThreeSetting.blockerMask);

    startPoint = transform.position;
    targetPoint = other.transform.position;
    targetPoint.y = startPoint.y;
    var horizontal = Physics2D.Linecast(startPoint, targetPoint, (int)_matchThreeSetting.blockerMask);
    if (vertical || horizontal)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Request tile from from other grid that send tile to this grid
  /// </summary>
  /// <param name="other">other grid</param>
  /// <returns>boolean value if other grid send tile to this grid</returns>
  public bool RequestTileFromOtherGrid(GridTile other)
  {
    // Blockers and lockPull are checked before anything moves. An empty source counts as success
    // without moving anything.
    if(CheckBlockerBetweenGrid(other))
    {
      return false;
    }
    if (other.lockPull)
    {
      return false;
    }
    return !other.HasTile() || other.RequestedBy(this);
  }
  /// <summary>
  /// function for other tile to allow this grid pull the tile from them (child can override this to allow other Grid pull their tile)
  /// </summary>
  protected virtual bool RequestedBy(GridTile other)
  {
    // The requester takes the tile before this cell clears its own target and current tile.
    other.SetTile(tile);
    SetTile(null);

    return true;
  }
  /// <summary>
  /// Sets targetTile, the tile on its way to this cell. A non-null tile is reparented and told its
  /// new grid, while null clears the current tile through AssignTile. Passing the tile already held
  /// only updates targetTile.
  /// </summary>
  public void SetTile(Tile other)
  {
    if (other == null)
    {
      targetTile = other;
    }
    else
    {
      targetTile = other;
    }

    if (tile != other)
    {
      if (other != null)
      {
        other.transform.SetParent(transform);
        other.SetGrid(this);
      }
      else
      {
        AssignTile(null);
      }
    }

  }
  /// <summary>
  /// Any change to a non-null tile adds 1 to the pool's tiled count and a change to null subtracts
  /// 1; for example, tile to null gives -1.
  /// </summary>
  public virtual void AssignTile(Tile tile)
  {
    if (this.tile != tile)
    {
      if (tile != null)
      {
        _boardPool.AddOnTiled(1);
      }
      else
      {
        _boardPool.AddOnTiled(-1);
      }
    }

    this.tile = tile;
    if(tile != null)
    {
      var tileSelection = tile.GetComponent<TileSelectable>();
      // The incoming tile is selectable only if this cell, with its top decoration and the tile
      // itself, is interactable.
      tileSelection.SetIsSelectable(IsInteractable());
    }
  }

  public void MoveTileAndGridDecoratorsTo(GridTile targetGrid)
  {
    // Content moving to a non-adjacent cell teleports: the decorations snap into place and the
    // tile warps instead of animating.
    var isTeleport = !IsGridAdjacent(targetGrid);
    // The target's current content is saved first, so if the target is itself moved on later
    // (IsMoved set), it hands on this saved content rather than what it just received.
    targetGrid.oldTile = targetGrid.tile;
    targetGrid.oldGridDecorators = targetGrid.gridDecorationList;
    if (!this.IsMoved)
    {
      targetGrid.SetGridDecorations(gridDecorationList, !isTeleport);
      if (isTeleport)
      {
        if (tile != null)
        {
          tile.forceMove = true;
        }
        
        // The target's previous tile is dropped from its slot, along with the pool count, before
        // the incoming tile is handed over.
        targetGrid.AssignTile(null);
        targetGrid.SetTile(tile);
        if(tile != null)
        {
          tile.WarpToGrid(targetGrid);
        }
        
      }
      else
      {
        if(tile != null)
        {
          tile.forceMove = true;
        }
        targetGrid.AssignTile(null);
        targetGrid.SetTile(tile);

      }
    }
    else
    {
      targetGrid.SetGridDecorations(oldGridDecorators, !isTeleport);
      if (isTeleport)
      {
        if(oldTile != null)
        {
          oldTile.forceMove = true;
        }
        targetGrid.AssignTile(null);
        targetGrid.SetTile(oldTile);
        if(oldTile != null)
        {
          oldTile.WarpToGrid(targetGrid);
        }
        
      }
      else
      {
        if (oldTile != null)
        {
          oldTile.forceMove = true;
        }
        targetGrid.AssignTile(null);
        targetGrid.SetTile(oldTile);
      }
    }
    // Marks the target so that, if it is moved on later, its saved content is used.
    targetGrid.IsMoved = true;
  }
  /// <summary>
  /// An empty cell moves nothing; otherwise the tile is pointed at the new grid, warped there and
  /// given SetIsOnTile(false), and this cell is then emptied.
  /// </summary>
  public void TeleportContentTo(GridTile g)
  {
    if(this.tile != null)
    {
      
      this.tile.SetGrid(g);
      g.SetTile(this.tile);
      this.tile.WarpToGrid(g);
      this.tile.SetIsOnTile(false);
      this.SetTile(null);
    }
    
  }
  #endregion
  #region NEIGHBOUR
  /// <summary>
  /// Get all target grid on both side
  /// </summary>
  /// <param name="includeNone">set this to true if none count</param>
  private List<GridTile> GetTargetNeighbour(Vector2 direction, bool includeNone = false)
  {
    // Rows grow downward, so direction.y is subtracted and up means row - 1. None cells are
    // stepped over unless includeNone is set, and the walk stops at the first cell that is not
    // adjacent to the last one collected. For example, from column 2, row 3 going up: if row 2 is
    // none, row 1 is not adjacent to row 3 and the list comes back empty.
    List<GridTile> target = new List<GridTile>();
    var currentGrid = this;
    var nextGrid = this;
    int c = column + (int)direction.x;
    int r = row - (int)direction.y;
    int maxC = _matchThreeSetting.Column;
    int maxR = _matchThreeSetting.Row;
    while (c >= 0 && c < maxC && r >= 0 && r < maxR)
    {
      nextGrid = grids[c][r];
      bool condition = nextGrid != this;
      if (!includeNone)
        condition = condition && !nextGrid.IsNone();
      if (condition)
      {
        if (nextGrid.IsGridAdjacent(currentGrid))
        {
          target.Add(nextGrid);
          currentGrid = nextGrid;
        }
        else
        {
          break;
        }
      }
      c += (int)direction.x;
      r -= (int)direction.y;
    }
    return target;
  }
  /// <summary>
  /// Get all target grid on both side
  /// </summary>
  /// <param name="includeNone">set this to true if none count</param>
  public List<GridTile> GetAllNeighbourGrid(NeighbourDirection direction, bool includeNone = false)
  {
    List<GridTile> target = new List<GridTile>();
    switch (direction)
    {
      case NeighbourDirection.TOP:
        target = GetTargetNeighbour(Vector2.up, includeNone);
        break;
      case NeighbourDirection.BOTTOM:
        target = GetTargetNeighbour(Vector2.down, includeNone);
        break;
      case NeighbourDirection.LEFT:
        target = GetTargetNeighbour(Vector2.left, includeNone);
        break;
      case NeighbourDirection.RIGHT:
        target = GetTargetNeighbour(Vector2.right, includeNone);
        break;
    }
    return target;
  }
  /// <summary>
  /// get neighbour that is not none included
  /// </summary>
  /// <param name="includeNone">set this to true if none count as a neighbour</param>
  public GridTile GetNeighbourGrid(NeighbourDirection direction, bool includeNone = false)
  {
    // Returns the first cell of that walk, so with none excluded, a cell lying behind a none cell
    // is not reported.
    var all = GetAllNeighbourGrid(direction, includeNone);
    if (all.Count > 0)
    {
      return all[0];
    }
    return null;
  }
  /// <summary>
  /// this directly ask the GridArray without any bound, even if the neighbour is none
  /// </summary>
  public GridTile GetNeighbourGridFromArray(NeighbourDirection direction)
  {
    // Reads the neighbour directly from grids, indexed [column][row] with row 0 at the top, with
    // only bounds checks; outside the board it returns null.
    switch (direction)
    {
      case NeighbourDirection.TOP:
        if (row > 0)
        {
          return grids[column][row - 1];
        }
        break;
      case NeighbourDirection.BOTTOM:
        if (row < _matchThreeSetting.Row - 1)
        {
          return grids[column][row + 1];
        }
        break;
      case NeighbourDirection.LEFT:
        if (column > 0)
        {
          return grids[column - 1][row];
        }
        break;
      case NeighbourDirection.RIGHT:
        if (column < _matchThreeSetting.Column - 1)
        {
          return grids[column + 1][row];
        }
        break;
    }
    return null;
  }
  #endregion
  #region GOALS
  public bool IsInGoal(List<GoalProgress> progress)
  {
    var gcount = progress.Count;
    for (int i = 0; i < gcount; i++)
    {
      // A goal matches when its target equals either the grid's definition or the definition of
      // any of its decorations.
      if (progress[i].goal.dataTarget.Equals(gridData))
      {
        return true;
      }
      else
      {
        var gdcount = gridDecorationList.Count;
        if (gdcount > 0)
        {
          for (int j = 0; j < gdcount; j++)
          {
            if (progress[i].goal.dataTarget.Equals(gridDecorationList[j].gridDecorationData))
            {
              return true;
            }
          }
        }
      }
    }
    return false;
  }
  #endregion

  #region IMPORTANT GRID
  /// <summary>
  /// A plain cell is its own important target.
  /// </summary>
  public GridTile ImportantTargetGrid
  {
    get
    {
      return this;
    }
  }
  #endregion
}
