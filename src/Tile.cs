/*
 * A match-three board piece: it keeps its grid coordinates and tile data, glides each frame toward
 * an assigned grid cell, and answers neighbour, match, swap and reshuffle queries by scanning the
 * board in straight lines. Init builds a TileEntityData by reflection and hands it to
 * SetTileEntityData, which sets the data and then the sprite or frame animator through
 * SetTileData. Update drives Moving, which steps toward targetGrid and keeps row and column in
 * step with the world position. When the tile reaches the cell it registers with the grid and
 * checks whether it has landed. Removal goes Despawn → Disappear → RealDisappear. Decorations are
 * peeled off top-first, and the tile is finally handed to the board's DestroyTile, with an
 * optional gather flight or frame animation first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// Implements IImportantGrid through ImportantTargetGrid. Every injected service is reached through
/// tileInjectContainer, so none of the protected accessors below can be used before injection has
/// run.
/// </summary>
public class Tile : EntityBehaviour, IImportantGrid {

	[Inject]
	private TileInjectContainer tileInjectContainer;
 	protected MatchThreeSetting _matchThreeSetting { get { return tileInjectContainer._matchThreeSetting; } }
 	protected MatchThreeAssets _asset { get { return tileInjectContainer._asset; } }
	protected GoalObjectSignal _tileDespawnedSignal { get { return tileInjectContainer._tileDespawnedSignal; } }
	protected GoalObjectPool _goalObjectPool { get { return tileInjectContainer._goalObjectPool;; } }
 	protected MatchThreeBoard grids { get { return tileInjectContainer.grids; } }
 	protected BoardPool _boardPool { get { return tileInjectContainer._boardPool; } }
 	protected TileSpawnerSystem _tileSpawnerSystem { get { return tileInjectContainer._tileSpawnerSystem; } }

	/// <summary>
	/// Looked up from the board on every read using the current column and row, so it follows any
	/// change made by RefreshCoordinate or SetCoordinate.
	/// </summary>
	public GridTile grid { get { return grids[column][row]; } }
	/// <summary>
	/// Row and column live on entityBehaviourData rather than on this component, so entity data
	/// must be set before they are read or written.
	/// </summary>
	public int row { get { return entityBehaviourData.row; } set { entityBehaviourData.row = value; } }
	public int column { get { return entityBehaviourData.col; } set { entityBehaviourData.col = value; } }
	/// <summary>
	/// World position of this tile's origin cell, computed by the settings from column, row and the
	/// footprint width and height.
	/// </summary>
	public Vector3 TilePosition { get { return _matchThreeSetting.GetTilePosition (column, row, entityBehaviourData.width, entityBehaviourData.height); } }
	/// <summary>
	/// Decided by the runtime type of the entity data, not by a flag.
	/// </summary>
	public virtual bool IsExplosive { get { return entityBehaviourData.entityData is ExplosiveData; } }

	/// <summary>
	/// A direct cast, so it throws if entityData is not a TileData. It yields null only when
	/// entityBehaviourData itself is null.
	/// </summary>
	public virtual TileData tileData { get { return entityBehaviourData != null ? (TileData)entityBehaviourData.entityData : null; } }
	public Fentaza.Dreamscapes.TileEntityData tileEntityData { get { return entityBehaviourData != null ? (Fentaza.Dreamscapes.TileEntityData)entityBehaviourData : null; } }
	public virtual GameObject ExplosionEffectPrefab { get { return tileData.matchExplosionPrefab; } }

	protected BoxCollider2D _boxCollider2D;
	protected TileAudioController _tileAudioController;
	protected Animator _animator;
	protected TileSelectable _tileSelectable;
	/// <summary>
	/// Grid the tile left when Gather began; GatherAnimation turns its pull off for the flight and
	/// back on afterwards.
	/// </summary>
	protected GridTile originGatherGridTile;
	/// <summary>
	/// When set, Disappear plays the gather flight before the real removal instead of the frame or
	/// direct path.
	/// </summary>
	protected bool isGathered;
	protected Vector2 tileTargetGatherPosition;
	/// <summary>
	/// Cleared when the movement target lies below the tile. It is set again by CheckIsOnGround or
	/// a warp, so the drop effect plays once per fall.
	/// </summary>
	protected bool IsGrounded;
	/// <summary>
	/// Set by Flip on any flip that is not the first one.
	/// </summary>
	protected bool IsFlipBack;
	public bool IsOnTile;
	/// <summary>
	/// While true, Despawn returns before any signal or removal; ForceDespawnImmortal clears it.
	/// </summary>
	public bool immortal;
	/// <summary>
	/// Guards Despawn against running its removal twice for the same tile.
	/// </summary>
	[HideInInspector] public bool isExploded;
	/// <summary>
	/// Lets a tile that reports itself non-moveable still judge arrival against its target grid.
	/// </summary>
	[HideInInspector] public bool forceMove;

	/// <summary>
	/// Transform of the cell the tile is travelling to; null means no movement, and it is cleared
	/// on arrival.
	/// </summary>
	protected Transform targetGrid;

	/// <summary>
	/// Moving does nothing while false; Disappear and Gather clear it.
	/// </summary>
	public bool IsAlive = true;

	public SpriteRenderer spriteRenderer;
	public ExplosionForceRigidBody explosionForceRigidBody;

	[Header( "Frame Base" )]
	public TileFrameAnimator tileFrameAnimator;

	[Header( "Tile Decoration" )]
	public List<TileDecoration> tileDecorations;

	[Header( "Events" )]
	public UnityEvent OnDespawnEvent;

	/// <summary>
	/// Caches sibling components. The decoration list is replaced with an empty one, so any entries
	/// assigned in the inspector are dropped.
	/// </summary>
	protected virtual void Awake(){
		_boxCollider2D = GetComponent<BoxCollider2D>();
		_animator = GetComponent<Animator>();
		_tileAudioController = GetComponent<TileAudioController>();
		_tileSelectable = GetComponent<TileSelectable>();
		tileDecorations = new List<TileDecoration>();
		if(explosionForceRigidBody == null){
			explosionForceRigidBody = GetComponentInChildren<ExplosionForceRigidBody>();
		}
	}

	void Update(){
		Moving();
	}

	/// <summary>
	/// RefreshCoordinate runs only on frames where MoveToGrid had a target, so row and column track
	/// the world position while travelling and stay fixed when idle.
	/// </summary>
	public void Moving(){
		if(IsAlive){
			if(MoveToGrid()){
				RefreshCoordinate();
			}
		}
	}

	/// <summary>
	/// Resets every per-life flag, re-enables the collider and force-deselects. A tile set up again
	/// through Init therefore carries no state from a previous life.
	/// </summary>
	protected void InitBool(){
		originGatherGridTile = null;
		isGathered = false;
		tileTargetGatherPosition = Vector2.zero;
		IsGrounded = false;
		IsFlipBack = false;
		IsAlive = true;
		IsOnTile = false;
		immortal = false;
		isExploded = false;
		forceMove = false;
		_boxCollider2D.enabled = true;
		SetSelected( false, true );
		targetGrid = null;

		if(explosionForceRigidBody != null){
			explosionForceRigidBody.Init();
		}
	}

	//init entityData
	public virtual Tile Init( TileData td ){
		// Flags are reset before the new data is applied, because SetTileData reads IsNone and
		// IsUseFrame from the freshly set data.
		InitBool();

	    // The entity class is resolved by name at runtime. Type.GetType returns null for an
	    // unknown name, and Activator.CreateInstance then throws. The cast throws if the type does
	    // not derive from TileEntityData.
	    Type type = Type.GetType(td.desiredEntityClass);
	    Fentaza.Dreamscapes.TileEntityData ted = (Fentaza.Dreamscapes.TileEntityData)Activator.CreateInstance(type);
	    ted.Init(td);
		SetTileEntityData(ted);
		return this;
	}

	/// <summary>
	/// This method and the two after it are no-ops when the object has no TileSelectable component.
	/// </summary>
	public void SetSelected(bool selected, bool force = false){
		if( _tileSelectable != null ){
			_tileSelectable.SetSelected( selected, force );
		}
	}

	public void AnimateSelected(bool selected){
		if( _tileSelectable != null ){
			_tileSelectable.AnimateSelected( selected );
		}
	}

	public void SetSelectable(bool selectable){
		if( _tileSelectable != null ){
			_tileSelectable.SetIsSelectable( selectable );
		}
	}

	/// <summary>
	/// Assigning a grid starts movement on the next Update; passing null stops it.
	/// </summary>
	public void SetGrid( GridTile grid ){
		if( grid != null )
			targetGrid = grid.transform;
		else
			targetGrid = null;
	}

	// Pair with Grid
	private bool MoveToGrid(){
		if( targetGrid != null ){
			var target = (Vector2)targetGrid.position;

			// For a tile that cannot move and is not forced, arrival is judged against its own
			// computed board position instead of the target cell.
			if( !IsMoveable() && !forceMove ){
				target = TilePosition;
			}

			// A target lower than the current position means the tile is falling, so grounding is
			// cleared and the landing check can fire again.
			if( target.y - transform.position.y < 0 )
			{
				IsGrounded = false;
			}
			// Exact equality works because Vector3.MoveTowards returns the target itself once the
			// remaining distance is within one step.
			if( Vector2.Distance( transform.position, target ) == 0 ){
				// The tile is registered with its grid only once; clearing targetGrid right after
				// makes the next frame return false.
				if( !IsOnTile ){
					grid.AssignTile( this );
					SetIsOnTile( true );
					targetGrid = null;
					CheckIsOnGround();
				}
			}else{
				SetIsOnTile( false );
				// Step per frame is deltaTime × tileSpeed; for example, 0.016 s × 10 moves 0.16
				// units.
				transform.position = Vector3.MoveTowards( transform.position, targetGrid.position, Time.deltaTime * _matchThreeSetting.tileSpeed );
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Puts the tile in the given column at row 0 and marks it as not on a tile; the row argument
	/// is not applied.
	/// </summary>
	public void Respawn( int column, int row )
	{
		this.column = column;
		this.row = 0;
		entityBehaviourData.col = column;
		entityBehaviourData.row = 0;
		SetIsOnTile( false );
	}

	/// <summary>
	/// Removes the tile without firing the despawn signal. fromDespawned is false, so the grid's
	/// reference to the tile is cleared. It does nothing when the tile has no grid.
	/// </summary>
	public virtual void DespawnTileOnly(){
		if( grid != null ){
			OnDespawnEvent.Invoke();
			RealDisappear( false, false );
		}
	}

	/// <summary>
	/// Decorated tiles lose only their top decoration per call. An undecorated tile fires its event
	/// and signal, frees its grid and then either explodes or damages adjacent blockers before
	/// disappearing.
	/// </summary>
	public virtual void Despawn( Fentaza.Dreamscapes.TileEntityData despawner = null, bool selfOnly = true, bool force = false, bool disappear = true, NeighbourDirection matchDirection = NeighbourDirection.SELF, Tile swapPair = null ){
		if(!isExploded){
			// The base tile survives decoration hits. It is removed only when it is the none tile
			// and its last decoration has just gone.
			if( HasDecoration() ){
				RemoveDecoration( despawner );
				if(IsNone() && !HasDecoration()){  //to remove the decoration base tile
					Disappear( disappear, true );  //to remove the decoration base tile
				}
			}else{
				if( grid != null ){
					// The tile is marked exploded before the destroyable and immortal checks, so a
					// tile that returns early here still ignores later Despawn calls.
					isExploded = true;
					_tileSelectable.SetSelected(false);

					// force overrides the non-destroyable flag but not immortal.
					if(!tileData.destroyAble && !force){
						return;
					}

					if(immortal){
						return;
					}

					OnDespawnEvent.Invoke();
					tileInjectContainer.tileDespawnedSignal.Fire( this, despawner );

					// Tiles destroyed by adjacency skip grid.Despawn; the grid receives the
					// inverse of disappear.
					if(!IsDestroyByAdjacent()){
						grid.Despawn( !disappear );
					}

					if(IsExplosive){
						Explode( despawner, swapPair );
					}else{
						// Only a plain matchable tile despawned as part of a match (selfOnly
						// false) damages its four orthogonal neighbours.
						if(tileData.matchable && !selfOnly){
							DespawnNeighbourTile( despawner );
						}
					}

					// fromDespawned is true because the grid was already handled above, so the
					// grid's tile reference is not cleared again on the gather path.
					Disappear( disappear, true );  //to remove the base tile
				}
			}
		}
	}

	/// <summary>
	/// The collider is turned off and IsAlive cleared first, so the tile can no longer be picked or
	/// moved while it animates out.
	/// </summary>
	public void Disappear( bool disappear, bool fromDespawned = false ){
		_boxCollider2D.enabled = false;
		IsAlive = false;
		if(!isGathered){
			// On the frame path the despawn signal fires now, and removal is handed to
			// tileFrameAnimator.Match; this method does not call RealDisappear there.
			if( IsUseFrame() && tileFrameAnimator != null ){
				if(disappear){
					FireDespawnSignal();
				}
				tileFrameAnimator.Match( false, fromDespawned );
				return;
			}else{
				// fromDespawned is not forwarded here, so on this path the grid's tile reference
				// is always cleared.
				RealDisappear( disappear );
				return;
			}
		}else{
			// A gathered tile first flies to its gather target, and only then is it really
			// removed.
			StartCoroutine( GatherAnimation( ()=>{
				RealDisappear( disappear, fromDespawned );
			}) );
		}
	}

	/// <summary>
	/// Decrements the board's count for this tile's data by one. It clears the grid slot unless the
	/// caller already despawned the grid, then hands the tile to the board for destruction.
	/// </summary>
	public void RealDisappear( bool disappear, bool fromDespawned = false ){
		if(disappear){
			FireDespawnSignal();
		}
		_boardPool.AddTileOnBoardCount( (TileData) entityBehaviourData.entityData, -1 );

		if( !fromDespawned && grid != null )
			grid.SetTile( null );

		grids.DestroyTile( this );
	}

	/// <summary>
	/// Clears immortal and removes the tile with the despawn signal. despawnGrid true maps to
	/// fromDespawned false, so the grid slot is cleared.
	/// </summary>
	public void ForceDespawnImmortal( bool despawnGrid = true ){
		immortal = false;
		OnDespawnEvent.Invoke();
		RealDisappear( true, !despawnGrid );
	}

	/// <summary>
	/// Spawns a goal object at the tile's position before firing the despawn signal with the tile's
	/// data; subclasses can override this.
	/// </summary>
	protected virtual void FireDespawnSignal(){
		_goalObjectPool.Respawn( transform, tileData );
		_tileDespawnedSignal.Fire( tileData );
	}

	/// <summary>
	/// Each call targets the tile in the directly adjacent cell, because an ALL scan stops at the
	/// first empty cell and otherwise returns the first tile it meets.
	/// </summary>
	public void DespawnNeighbourTile( Fentaza.Dreamscapes.TileEntityData despawner ){
		DespawnUnmatchableNeighbour( despawner, NeighbourDirection.TOP, TileCompareOption.ALL );
		DespawnUnmatchableNeighbour( despawner, NeighbourDirection.BOTTOM, TileCompareOption.ALL );
		DespawnUnmatchableNeighbour( despawner, NeighbourDirection.LEFT, TileCompareOption.ALL );
		DespawnUnmatchableNeighbour( despawner, NeighbourDirection.RIGHT, TileCompareOption.ALL );
	}

	/// <summary>
	/// Runs only for footprints larger than one in both dimensions. Example: a 2×2 tile at column
	/// 3, row 4 visits (3,4), (3,5), (4,4) and (4,5), skipping (3,4) unless includeSelf is set.
	/// </summary>
	protected void DespawnReservedGrids( bool includeSelf ){
		if( entityBehaviourData.width > 1 && entityBehaviourData.height > 1 ){
			for(int i = column; i < column + entityBehaviourData.width; i++){
				for(int j = row; j < row + entityBehaviourData.height; j++){
					if( i == column && j == row && !includeSelf ){
						continue;
					}
					grids[i][j].Despawn( false );
				}
			}
		}
	}

	/// <summary>
	/// The base version only marks the tile as exploded.
	/// </summary>
	public virtual void Explode( Fentaza.Dreamscapes.TileEntityData despawner, Tile swapPair = null, GridTile targetGrid = null){
		isExploded = true;
	}

	/// <summary>
	/// Only neighbours flagged as destroyed by adjacency are hit. Non-destroyable ones are forced,
	/// yet immortal still stops them. selfOnly is true, so the hit does not chain further.
	/// </summary>
	public void DespawnUnmatchableNeighbour(Fentaza.Dreamscapes.TileEntityData despawner, NeighbourDirection direction, TileCompareOption compareOption = TileCompareOption.ALL )
	{
		Tile neighbourTile = GetNeighbourTile(direction, compareOption);
		if(neighbourTile != null){
			if(neighbourTile.IsDestroyByAdjacent()){
				if(neighbourTile.IsDestroyable()){
					neighbourTile.Despawn(despawner, true, false, true, direction);
				}else{
					neighbourTile.Despawn(despawner, true, true, true, direction);
				}
			}
		}
	}

	#region Gather
	/// <summary>
	/// Only undecorated, matchable, non-explosive tiles can be gathered. IsAlive is cleared so
	/// Update stops moving the tile, and the stored position and grid drive GatherAnimation when
	/// Disappear runs.
	/// </summary>
	public void Gather( Tile targetTile){
		var b = !HasDecoration() && IsMatchable() && !IsExplosive;
		
		if(b){
			isGathered = true;
			IsAlive = false;

			this.tileTargetGatherPosition = targetTile.transform.position;
			originGatherGridTile = grid;
			tileInjectContainer.tileGatherSignal.Fire( this );
		}
	}
	/// <summary>
	/// Progress is normalised to 0–1. With a duration of 0.25 s and frames of 0.05 s, it advances
	/// 0.2 per frame and arrives in five frames. Progress is clamped and the final position is set
	/// exactly before the grid's pull is restored and the callback runs.
	/// </summary>
	private IEnumerator GatherAnimation( Action OnGatherFinished ){
		var currTime = 0f;
		var timeToArrive = _matchThreeSetting.gatherAnimationDuration;;
		var originPos = (Vector2) transform.position;
		originGatherGridTile.SetEnablePull( false, true );

		yield return new WaitForSeconds( _matchThreeSetting.gatherAnimationInitalDelay );

		while (currTime < 1){
			currTime += Time.deltaTime / timeToArrive; 
			if(currTime > 1) currTime = 1;
			transform.position = Vector2.Lerp(originPos, tileTargetGatherPosition, currTime);
			yield return null;
		}
		transform.position = Vector2.Lerp(originPos, tileTargetGatherPosition, 1); 
		originGatherGridTile.SetEnablePull( true, true );
		OnGatherFinished();
		yield return null;
	}
	#endregion

	public void SetIsOnTile(bool isOnTile){
		if(IsOnTile != isOnTile){
			IsOnTile = isOnTile;
		}
	}

	/// <summary>
	/// Grounded when the cell below is missing, not moveable or occupied. Otherwise, a side that is
	/// missing or not moveable makes the diagonal cell below on that side decisive. Example: empty
	/// cell below, no left neighbour, occupied bottom-left cell → grounded.
	/// </summary>
	public void CheckIsOnGround(){
		if(!IsGrounded){
			if(grid != null){
				if(tileFrameAnimator != null){
				var bottomGrid = grid.GetNeighbourGrid(NeighbourDirection.BOTTOM);

				if(bottomGrid == null || !bottomGrid.IsMoveAble() || bottomGrid.HasTile()){
					IsGrounded = true;
				}else{
					var leftGrid = grid.GetNeighbourGrid(NeighbourDirection.LEFT);
					var rightGrid = grid.GetNeighbourGrid(NeighbourDirection.RIGHT);
					GridTile diagonalGrid;

					if(leftGrid == null || !leftGrid.IsMoveAble()){
						diagonalGrid = bottomGrid.GetNeighbourGrid(NeighbourDirection.LEFT);
						if(diagonalGrid == null || !diagonalGrid.IsMoveAble() || diagonalGrid.HasTile() ){
							IsGrounded = true;
						}
					}

					if(rightGrid == null || !rightGrid.IsMoveAble()){
						diagonalGrid = bottomGrid.GetNeighbourGrid(NeighbourDirection.RIGHT);
						if(diagonalGrid == null || !diagonalGrid.IsMoveAble() || diagonalGrid.HasTile()){
							IsGrounded = true;
						}
					}
				}
				}
				// The drop animation and sound play only for frame-based tiles; the !IsGrounded
				// guard above makes them play once per landing.
				if(IsGrounded && IsUseFrame()){
					tileFrameAnimator.Drop();
					_tileAudioController.PlayDropSound();
				}
			}
		}
	}

	/// <summary>
	/// The world position is converted to board coordinates and cast to int, which truncates toward
	/// zero.
	/// </summary>
	private void RefreshCoordinate(){
		var coord = _matchThreeSetting.GetTileGrid( transform.position );
		column = (int)coord.x;
		row = (int)coord.y;
		ReadjustSortingIndex( column, row );
	}

	/// <summary>
	/// Draw order runs row by row: with 9 columns, the tile at column 2, row 3 gets 2 + 3×9 = 29.
	/// Decorations are then set from the same base.
	/// </summary>
	private void ReadjustSortingIndex( int column, int row )
	{
		int index = column + row * _matchThreeSetting.Column;
		if(IsUseFrame()){
			tileFrameAnimator.SetSortingIndex( index );
		}else{
			spriteRenderer.sortingOrder = index;
		}
		ReadjustDecorationsSortingIndex();
	}

	/// <summary>
	/// A warp snaps the tile to its cell and marks it grounded, so no drop plays. assignGrid lets
	/// the board reindex the tile at the new coordinates.
	/// </summary>
	public void SetCoordinate( int column, int row, bool warp = false, bool assignGrid = true )
	{
		this.column = column;
		this.row = row;
		if(warp){
			IsGrounded = true;
			transform.position = TilePosition;
		}
		if(assignGrid)
			grids.RearrangeTileIndexPosition( this, warp );
		ReadjustSortingIndex( column, row );
	}

	/// <summary>
	/// Snaps to the grid's position and recomputes coordinates; targetGrid is left as it was.
	/// </summary>
	public void WarpToGrid( GridTile g ){
		SetIsOnTile(false);
		transform.position = g.transform.position;
		RefreshCoordinate();
	}

	/// <summary>
	/// Manhattan distance: tiles at (column 2, row 3) and (column 5, row 1) are 3 + 2 = 5 apart.
	/// </summary>
	public int GetTileDistance( Tile other ){
		return Math.Abs( other.row - row ) + Math.Abs( other.column - column );
	}

	/// <summary>
	/// tile1's coordinates are saved before it is overwritten. Passing the same tile twice returns
	/// false and changes nothing.
	/// </summary>
	public static bool SwapTilePosition( Tile tile1, Tile tile2, bool warp = false ){
		if( tile1 != tile2 ){
			int row1 = tile1.row;
			int col1 = tile1.column;

			tile1.SetCoordinate( tile2.column, tile2.row, warp );
			tile2.SetCoordinate( col1, row1, warp );
			return true;
		}
		return false;
	}

	/// <summary>
	/// With spriteOnly, the entity data and immortal flag stay as they are. The none tile keeps its
	/// current sprite. Frame-based tiles hide the sprite renderer whenever the data has a frame
	/// animator.
	/// </summary>
	public virtual void SetTileData( TileData tileData, bool spriteOnly = false)
	{
		if(!spriteOnly){
			this.entityBehaviourData.entityData = tileData;
			this.immortal = tileData.immortal;
		}

		if(!IsNone()){
			spriteRenderer.sprite = tileData.dataSprite;
		}
		if(IsUseFrame()){
			spriteRenderer.enabled = tileData.frameAnimator == null;
			tileFrameAnimator.SetRuntimeAnimator(tileData.frameAnimator);
		}
	}

	/// <summary>
	/// SetTileData is always called with spriteOnly false, so enData's tile data is written into
	/// the current entity data even when spriteOnly skips SetEntityData.
	/// </summary>
	public virtual void SetTileEntityData( Fentaza.Dreamscapes.EntityBehaviourData enData, bool spriteOnly = false){
		if(!spriteOnly){
			this.SetEntityData(enData);
		}
		SetTileData((TileData)enData.entityData, false);
	}

	/// <summary>
	/// Picks new data from the level's random pool and applies it in full, data and sprite.
	/// </summary>
	public void ReRandomTileData( bool init = true, List<TileData> excludedTileData = null, bool isWin = false , bool includeNotMatchable = true ){
		SetTileData( _matchThreeSetting.levelData.GetRandomTileData(init, excludedTileData, isWin, includeNotMatchable) );
	}

	/// <summary>
	/// Spawns the explosive in this tile's cell, coloured with this tile's data. When the old tile
	/// counts as despawned, its signal fires first. Stripe explosives get a random direction.
	/// </summary>
	public ExplosiveTile TurnToNewExplosive(ExplosiveData expData, bool wasDespawned = false){
		if(wasDespawned){
			_tileDespawnedSignal.Fire( tileData );
		}

		ExplosiveTile exp = (ExplosiveTile)_tileSpawnerSystem.SpawnTileOn(column, row, expData, true);
		exp.SetColorTile( tileData );
		
		if(exp is StripeExplosiveTile){
			StripeExplosiveTile tempStripe = (StripeExplosiveTile)exp;
			tempStripe.ReRandomDirection();
		}
		return exp;
	}

	/// <summary>
	/// Same as the overload above, except the colour comes from the smart bomb's chosen tile, the
	/// stripe direction from the bomb, and the explosive is told its bomb source.
	/// </summary>
	public ExplosiveTile TurnToNewExplosive(ExplosiveData expData, SmartBomb smartBomb, bool wasDespawned = false){
		if(wasDespawned){
			_tileDespawnedSignal.Fire( tileData );
		}

		ExplosiveTile exp = (ExplosiveTile)_tileSpawnerSystem.SpawnTileOn(column, row, expData, true);
		exp.SetColorTile( smartBomb.chosenTile.tileData );

		if(exp is StripeExplosiveTile){
			StripeExplosiveTile tempStripe = (StripeExplosiveTile)exp;
			tempStripe.SetDirection(smartBomb);
		}

		exp.EvaluateBombSource(smartBomb);
		return exp;
	}

	/// <summary>
	/// The explosive type is chosen by index from the assets. Its colour is this tile's data when
	/// that data is matchable; otherwise, for a blocker for example, it is a random matchable data
	/// from the board pool.
	/// </summary>
	public ExplosiveTile TurnToExplosiveIndex( int index, SmartBomb smartBomb = null, bool wasDespawned = false ){
		if(wasDespawned){
			_tileDespawnedSignal.Fire( tileData );
		}

		ExplosiveTile exp = (ExplosiveTile)_tileSpawnerSystem.SpawnTileOn(column, row, _asset.GetExplosiveDataIndex(index), true);

		TileData newData = null;
		if(tileData != null && tileData.matchable){
			newData = tileData;
		}else{
			newData = _boardPool.GetRandomMatchable();
		}

		exp.SetColorTile( newData );
		return exp;
	}

	public Tile ChangeToTile( TileData tileData ){
		return _tileSpawnerSystem.SpawnTileOn(column, row, tileData, true);
	}

	#region Tile Decor
	/// <summary>
	/// New decorations go on the end of the list, which is the top layer, and receive their 1-based
	/// position. They share the base tile's sorting index, from the frame animator when frames are
	/// used.
	/// </summary>
	public void AddDecoration( TileDecoration tempTileDecoration, Fentaza.Dreamscapes.TileDecorationEntityData tileDecorEntityData )
	{
		tileDecorations.Add(tempTileDecoration);
		tempTileDecoration.SetTileDecorationEntityData(tileDecorEntityData, tileDecorations.Count);
		int sortingIndex = spriteRenderer.sortingOrder;

		if(IsUseFrame()){
			sortingIndex = tileFrameAnimator.GetSortingIndex();
		}
		tempTileDecoration.SetSortingLayer(sortingIndex);
		RefreshDecoration();
	}

	/// <summary>
	/// Only the top decoration is hit, and it is removed only when its own Despawn reports true, so
	/// a layered decoration can absorb hits. Visibility and selectability are refreshed in every
	/// case.
	/// </summary>
	public void RemoveDecoration( Fentaza.Dreamscapes.TileEntityData despawner ){
		if(	tileDecorations.Count > 0 )
			if(tileDecorations[tileDecorations.Count-1].Despawn( despawner )){
				tileDecorations.RemoveAt(tileDecorations.Count-1);
			}

		RefreshDecoration();
	}

	/// <summary>
	/// Selectability is re-evaluated first. Only the top decoration's hideTile flag decides whether
	/// the base tile is drawn, and with no decorations the tile is always shown.
	/// </summary>
	public virtual void RefreshDecoration()
    {
		_tileSelectable.SetIsSelectable(IsInteractable());
        //refresh main tiles properties from list
		if( tileDecorations.Count > 0){
			if(tileDecorations[tileDecorations.Count-1].tileDecorationData.hideTile){
				if(IsUseFrame() && tileFrameAnimator != null){
					tileFrameAnimator.SetRenderer(false);
				}
				else{
					spriteRenderer.enabled = false;
				}
			}else{
				if(IsUseFrame() && tileFrameAnimator != null){
					tileFrameAnimator.SetRenderer(true);
				}
				else{
					spriteRenderer.enabled = true;
				}
			}
		}
		else{
			if(IsUseFrame() && tileFrameAnimator != null){
				tileFrameAnimator.SetRenderer(true);
			}
			else{
				spriteRenderer.enabled = true;
			}
		}
    }

	/// <summary>
	/// Every decoration gets the base tile's current sorting index, taken from the frame animator
	/// for frame-based tiles.
	/// </summary>
	protected virtual void ReadjustDecorationsSortingIndex(){
		int count = tileDecorations.Count;
		int sortingIndex = spriteRenderer.sortingOrder;

		if(IsUseFrame()){
			sortingIndex = tileFrameAnimator.GetSortingIndex();
		}

		for(int i = 0; i < count; i++){
			tileDecorations[i].SetSortingLayer(sortingIndex);
		}
	}
	#endregion

	#region Logical Tile non-Flow
	/// <summary>
	/// When a first tile is already picked, a blocker on the L-shaped path between the two rejects
	/// the pick. The select sound plays only on a transition from unselected to selected.
	/// </summary>
	public virtual bool OnPick( Tile firstPickedTile = null ){
		if(firstPickedTile != null){
			if(CheckBlockerBetweenTile(firstPickedTile)){
				return false;
			}
		}
		var tempSelected = _tileSelectable.IsSelected;
		if(_tileSelectable.SetSelected( true )){
			if(!tempSelected)
				_tileAudioController.PlaySelectAudio();
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Explosive tiles despawn themselves with their own entity data as despawner; any other tile
	/// attempts a flip.
	/// </summary>
	public virtual void Interact(bool firstPick = true){
		if(IsExplosive){
			Despawn( tileEntityData, true, false );
		}else{
			Flip(firstPick);
		}
	}

	public virtual void OnCancelPick(){
		_tileSelectable.SetSelected( false );
	}

	public void OnSwap(){}
	#endregion



	#region Getter
	/// <summary>
	/// Throws if either tile has no data.
	/// </summary>
	public virtual bool IsTileSame( Tile other )
	{
		return tileData.Equals( other.tileData );
	}

	/// <summary>
	/// True when this tile's flip pair from the settings equals the other tile's data.
	/// </summary>
	public bool IsTargeted( Tile other ){
		var target = _matchThreeSetting.GetFlipPair(tileData);
		return target != null && target.Equals( other.tileData );
	}

	public bool IsNone(){
		return tileData == _asset.noneTileData;
	}

	/// <summary>
	/// Single-cell tiles are adjacent at Manhattan distance 1. Otherwise each cell of one footprint
	/// is tested against the other's origin cell. Example: a 2×2 tile at (0,0) and a tile at (2,1):
	/// cell (1,1) is 1 away, so the result is true.
	/// </summary>
	public bool IsAdjacentWith( Tile other ){
		//normal
		if(entityBehaviourData.width == 1 && entityBehaviourData.height == 1 && other.entityBehaviourData.width == 1 && other.entityBehaviourData.height == 1){
			return Math.Abs( column - other.column ) + Math.Abs( row - other.row ) == 1;
		}
		else {
			for(int i = 0; i < entityBehaviourData.width; i++){
				for(int j = 0; j < entityBehaviourData.height; j++){

					if(Math.Abs( column + i - other.column ) + Math.Abs( row + j - other.row ) == 1){
						return true;
					}
				}
			}

			for(int k = 0; k < other.entityBehaviourData.width; k++){
				for(int l = 0; l < other.entityBehaviourData.height; l++){
					if(Math.Abs( other.column + k - column ) + Math.Abs( other.row + l - row ) == 1){
						return true;
					}
				}
			}

			return false;
		}
	}

	public bool IsValidTile(){
		return !IsNone() && IsMatchable();
	}

	/// <summary>
	/// Null-safe, so tile properties can be read even before Awake has built the list.
	/// </summary>
	public bool HasDecoration(){
		return tileDecorations != null && tileDecorations.Count > 0;
	}

	/// <summary>
	/// Is Tile&TopDecor Moveable.
	/// </summary>
	/// <param name="tileOnly">If set to <c>true</c>tileOnly only check  TILE, regardless of TOP decor.</param>
	public bool IsMoveable(bool tileOnly = false){
		if(!tileOnly){
			return IsTopTileDecorationMoveable() && tileData.moveable;
		}else{
			return tileData.moveable;
		}
	}

	public bool IsTopTileDecorationMoveable(){
		return !HasDecoration() || (tileDecorations[tileDecorations.Count-1].tileDecorationData.moveable);
	}

	/// <summary>
	/// With decorations, both the top decoration and the base data must allow it. The same rule
	/// applies to matchability below.
	/// </summary>
	public bool IsInteractable(){
		if(HasDecoration()){
			return tileDecorations[tileDecorations.Count-1].tileDecorationData.interactable && tileData.interactable;
		}else{
			return tileData.interactable;
		}
	}

	public bool IsSelectable(){
		return _tileSelectable.IsSelectable;
	}

	public bool IsMatchable(){
		if(HasDecoration()){
			return tileDecorations[tileDecorations.Count-1].tileDecorationData.matchable && tileData.matchable;
		}else{
			return tileData.matchable;
		}
	}

	/// <summary>
	/// Reads the base data only, ignoring any decoration.
	/// </summary>
	public bool IsEntityMatchable(){
		return ((TileData)entityBehaviourData.entityData).matchable;
	}

	/// <summary>
	/// With decorations, only the top decoration's flag counts and the base data is ignored.
	/// Without them, the tile must be destroyable and not immortal.
	/// </summary>
	public bool IsDestroyable(){
		if(HasDecoration()){
			return tileDecorations[tileDecorations.Count-1].tileDecorationData.destroyableByExplosive;
		}else{
			return tileData.destroyAble && !tileData.immortal;
		}
	}

	/// <summary>
	/// A decorated tile counts as destroyed by adjacency exactly when its top decoration is not
	/// matchable.
	/// </summary>
	public bool IsDestroyByAdjacent(){
		if(HasDecoration()){
			return !tileDecorations[tileDecorations.Count-1].tileDecorationData.matchable;
		}else{
			return tileData.destroyByAdjacent;
		}
	}

	public virtual bool IsUseFrame(){
		return ((TileData)entityBehaviourData.entityData).IsUseFrame;
	}

	/// <summary>
	/// Needs a flip pair for its data and must be interactable.
	/// </summary>
	public bool IsFlipAble(){
		var target = _matchThreeSetting.GetFlipPair(tileData);
		return target != null && IsInteractable();
	}

	/// <summary>
	/// Needs this tile to be clean and matchable, plus one clean matchable pair in line with it:
	/// both sides, or two in a row on one side, horizontally or vertically. Example: clean left and
	/// left-left tiles are enough.
	/// </summary>
	public bool IsValidForReshuffle(){
		bool b = true;
		b = b && !HasDecoration();
		b = b && IsMatchable();

		Tile t1, t4, target;
		t1 = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
		t4 = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
		var frontCatch = (t1 != null && !t1.HasDecoration() && t1.IsMatchable()) && (t4 != null && !t4.HasDecoration() && t4.IsMatchable());

		if(t1 != null){
			target = t1.GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
			frontCatch = frontCatch || (t1 != null && !t1.HasDecoration() && t1.IsMatchable()) && (target != null && !target.HasDecoration() && target.IsMatchable());
		}

		if(t4 != null){
			target = t4.GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
			frontCatch = frontCatch || (t4 != null && !t4.HasDecoration() && t4.IsMatchable()) && (target != null && !target.HasDecoration() && target.IsMatchable());
		}

		var t2 = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
		var t3 = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
		frontCatch = frontCatch || (t2 != null && !t2.HasDecoration() && t2.IsMatchable()) && (t3 != null && !t3.HasDecoration() && t3.IsMatchable());

		if(t2 != null){
			target = t2.GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
			frontCatch = frontCatch || (t2 != null && !t2.HasDecoration() && t2.IsMatchable()) && (target != null && !target.HasDecoration() && target.IsMatchable());
		}
		
		if(t3 != null){
			target = t3.GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
			frontCatch = frontCatch || (t3 != null && !t3.HasDecoration() && t3.IsMatchable()) && (target != null && !target.HasDecoration() && target.IsMatchable());
		}

		b = b && frontCatch;

		return b;
	}

	/// <summary>
	/// Looks for two clean matchable tiles in line with this one plus a third clean tile beside the
	/// line, trying horizontal lines first and vertical ones second. It returns the three as
	/// entries with null partners, or null when none is found.
	/// </summary>
	public SwapTilePairList HasReshuffleSwap(){
		SwapTilePairList tempSwapPair = null;
		bool b = true;
		bool b1 = false, b4 = false;
		b = b && IsMatchable();

		if(b){
			Tile solution;
			solution = null;
			b1 = false;
			b4 = false;

			Tile t1 = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
			Tile t4 = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
			b1 = t1 != null && t1.IsSelfValidForReshuffle();
			b4 = t4 != null && t4.IsSelfValidForReshuffle();
			// Both sides are clean. Candidates are tried above, then below, then past the left
			// end, then past the right end.
			if(b1 && (b4 != false)){
				//Horizontal Neighbour
				solution = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
				if(solution == null || !solution.IsSelfValidForReshuffle()){
					solution = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
					if(solution == null || !solution.IsSelfValidForReshuffle()){
						solution = t1.GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
						if(solution == null || !solution.IsSelfValidForReshuffle()){
							solution = t4.GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
						}
					}
				}
			}else if(b1){
				t4 = t1.GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
				b4 = t4 != null && t4.IsSelfValidForReshuffle();

				if(b4 != false){
					//Horizontal Neighbour
					solution = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
					if(solution == null || !solution.IsSelfValidForReshuffle()){
						solution = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
						if(solution == null || !solution.IsSelfValidForReshuffle()){
							solution = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
						}
					}
				}
			}else if(b4){
				t1 = t4.GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
				b1 = t1 != null && t1.IsSelfValidForReshuffle();

				if(b1 != false){
					//Horizontal Neighbour
					solution = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
					if(solution == null || !solution.IsSelfValidForReshuffle()){
						solution = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
						if(solution == null || !solution.IsSelfValidForReshuffle()){
							solution = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
						}
					}
				}
			}

			if(solution != null && solution.IsSelfValidForReshuffle()){
				tempSwapPair = new SwapTilePairList();
				tempSwapPair.AddPair(t1, null);
				tempSwapPair.AddPair(t4, null);
				tempSwapPair.AddPair(solution, null);
			}else{
				solution = null;
			}
			
			// Reached when no horizontal arrangement was found; the same search is repeated along
			// the vertical axis.
			if(tempSwapPair == null){
				t1 = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
				t4 = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
				b1 = t1 != null && t1.IsSelfValidForReshuffle();
				b4 = t4 != null && t4.IsSelfValidForReshuffle();
			
				if(b1 && (b4 != false)){
					//Vertical Neighbour
					solution = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
					if(solution == null || !solution.IsSelfValidForReshuffle()){
						solution = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
						if(solution == null || !solution.IsSelfValidForReshuffle()){
							solution = t1.GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
							if(solution == null || !solution.IsSelfValidForReshuffle()){
								solution = t4.GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
							}
						}
					}

					if(solution != null && solution.IsSelfValidForReshuffle()){
						tempSwapPair = new SwapTilePairList();
						tempSwapPair.AddPair(t1, null);
						tempSwapPair.AddPair(t4, null);
						tempSwapPair.AddPair(solution, null);
					}else{
						solution = null;
					}
				}else if(b1 || b4){
					//t2(t1) is none;
					if(b1){
						t4 = t1.GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
						b4 = t4 != null && t4.IsSelfValidForReshuffle();

						if(b4 != false){
							//Vertical Neighbour
							solution = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
							if(solution == null || !solution.IsSelfValidForReshuffle()){
								solution = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
								if(solution == null || !solution.IsSelfValidForReshuffle()){
									solution = GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
								}
							}
						}
					}else if(b4){
						//t4 (t3) is none;
						t1 = t4.GetNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.ALL);
						b1 = t1 != null && t1.IsSelfValidForReshuffle();

						if(b1 != false){
							//Vertical Neighbour
							solution = GetNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.ALL);
							if(solution == null || !solution.IsSelfValidForReshuffle()){
								solution = GetNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.ALL);
								if(solution == null || !solution.IsSelfValidForReshuffle()){
									solution = GetNeighbourTile(NeighbourDirection.TOP, TileCompareOption.ALL);
								}
							}
						}
					}

					if(solution != null && solution.IsSelfValidForReshuffle()){
						tempSwapPair = new SwapTilePairList();
						tempSwapPair.AddPair(t1, null);
						tempSwapPair.AddPair(t4, null);
						tempSwapPair.AddPair(solution, null);
					}
				}else{
					t1 = null;
					t4 = null;
					solution = null;
				}
			}
		}

		return tempSwapPair;
	}

	public bool IsSelfValidForReshuffle(){
		return !HasDecoration() && IsMatchable();
	}

	/// <summary>
	/// Two 2D linecasts trace an L: a vertical leg from (other.x, this.y) to the other tile, then a
	/// horizontal leg from this tile to (other.x, this.y). A hit on either leg against the blocker
	/// mask counts as blocked.
	/// </summary>
	public bool CheckBlockerBetweenTile(Tile other){
		var pos = transform.position;
		var otherPos = other.transform.position;
		pos.x = otherPos.x;
		var vertHit = Physics2D.Linecast(pos, otherPos, _matchThreeSetting.blockerMask);

		pos = transform.position;
		otherPos = other.transform.position;
		otherPos.y = pos.y;
		var horHit = Physics2D.Linecast(pos, otherPos, _matchThreeSetting.blockerMask);

		if(vertHit || horHit){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Exchanges coordinates and lets the board reindex both tiles, with no warp and no same-tile
	/// check.
	/// </summary>
	public void Swap( Tile other ){
		int r = row, c = column;
		SetCoordinate( other.column, other.row, false, true );
		other.SetCoordinate( c, r, false, true );
	}

	/// <summary>
	/// Returns null for the none tile or an unmatchable tile. Counts exclude this tile, so two or
	/// more along an axis is a line of three. Runs are collected with the SAME scan and the result
	/// is built as follows.
	/// </summary>
	public Solution CheckMatch( bool includeSquare = false){
		if(!IsValidTile()){
			return null;
		}

		Solution sV = new Solution();
		Solution sH = new Solution();
		Solution final = new Solution();
		sV.Combine(GetAllNeighbourTile(NeighbourDirection.TOP, TileCompareOption.SAME));
		sV.Combine(GetAllNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.SAME));

		sH.Combine(GetAllNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.SAME));
		sH.Combine(GetAllNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.SAME));

		// Square check. Example: this tile at (2,2) with the same data above at (2,1) and right at
		// (3,2); the direction is TOP, so (3,1) is checked and, if it matches, the three others
		// form the result.
		if(sV.Count == 1 && sH.Count == 1 && includeSquare != false){
			var dir = GetNeighbourDirection(sV[0]);
			var diaTile = sH[0].GetNeighbourTile(dir, TileCompareOption.SAME);

			if(diaTile != null){
				final.Combine(sV);
				final.Combine(sH);
				final.TryToAddTile(diaTile);
			}
		}else{
			if(sV.Count >= 2){
				final.Combine(sV);
			}
			if(sH.Count >= 2){
				final.Combine(sH);
			}
		}
		return final;
	}

	/// <summary>
	/// Only flippable tiles react, with a sound and the "Flip" animator trigger. Any flip after the
	/// first sets IsFlipBack.
	/// </summary>
	public void Flip( bool firstFlip ){
		if(IsFlipAble()){
			_tileAudioController.PlayFlipSound();
			_animator.SetTrigger("Flip");
			if(!firstFlip){
				IsFlipBack = true;
			}
		}
	}

	/// <summary>
	/// Walks outward cell by cell, adding direction.x to the column and subtracting direction.y
	/// from the row, so up means a lower row. It stops at the board edge, at an empty cell or at
	/// the first non-matching tile, and skips cells that hold this tile itself.
	/// </summary>
	private Solution GetTargetNeighbour( Vector2 direction, float distance, TileCompareOption compareOption )
	{
		Solution s = new Solution();
		Tile n = this;
	
		bool match = false;
		int tempCol = column + (int)(direction.x);
		int tempRow = row - (int)(direction.y);
		int cCol = _matchThreeSetting.Column;
		int cRow = _matchThreeSetting.Row;
		while (tempCol >= 0 && tempCol < cCol && tempRow >= 0 && tempRow < cRow)
		{
			n = grids[tempCol][tempRow].tile;

			if(n != this && n != null){
				if(compareOption == TileCompareOption.ALL){
					match = true;
				}else if(compareOption == TileCompareOption.SAME){
					if(IsMatchable() && n.IsMatchable()){
						match = IsTileSame(n);
					}else{
						match = false;
					}
				}else if(compareOption == TileCompareOption.TARGET){
					if(IsMatchable() && n.IsMatchable()){
						match = IsTargeted(n);
					}else{
						match = false;
					}
				}

				if(match){
					s.Add(n);
				}else{
					break;
				}

			}else if(n == null){
				break;
			}
			tempCol += (int)(direction.x);
			tempRow -= (int)(direction.y);
		}

		return s;
	}

	/// <summary>
	/// Like GetTargetNeighbour, but compares matchable tiles against the given data instead of this
	/// tile's own. It returns an empty result when this tile is not interactable.
	/// </summary>
	private Solution GetSameNeighbourForTileData(Vector2 direction, float distance, TileData td){

		Solution s = new Solution();

		if(IsInteractable()){
			Tile n = this;
		
			bool match = false;
			int tempCol = column + (int)(direction.x);
			int tempRow = row - (int)(direction.y);
			int cCol = _matchThreeSetting.Column;
			int cRow = _matchThreeSetting.Row;
			while (tempCol >= 0 && tempCol < cCol && tempRow >= 0 && tempRow < cRow)
			{
				n = grids[tempCol][tempRow].tile;

				if(n != this && n != null){
					if(n.IsMatchable()){
						match = td.Equals( n.tileData );
					}else{
						match = false;
					}

					if(match){
						s.Add(n);
					}else{
						break;
					}
				}else if(n == null){
					break;
				}
				tempCol += (int)(direction.x);
				tempRow -= (int)(direction.y);
			}
		}
		
		return s;
	}

	/// <summary>
	/// Counts tiles lined up with this one by flip pair. Example: two above or below and one beside
	/// gives 2, since the single horizontal tile does not form a line.
	/// </summary>
	public int GetSolutionAvailable(){
		Solution sV = new Solution();
		Solution sH = new Solution();
		Solution lineTiles = new Solution();
		sV.Combine(GetAllNeighbourTile(NeighbourDirection.TOP, TileCompareOption.TARGET));
		sV.Combine(GetAllNeighbourTile(NeighbourDirection.BOTTOM, TileCompareOption.TARGET));

		sH.Combine(GetAllNeighbourTile(NeighbourDirection.LEFT, TileCompareOption.TARGET));
		sH.Combine(GetAllNeighbourTile(NeighbourDirection.RIGHT, TileCompareOption.TARGET));

		if(sV.Count >= 2 ){
			lineTiles.Combine(sV);
		}
		if(sH.Count >= 2 ){
			lineTiles.Combine(sH);
		}

		return lineTiles.Count;
	}

	/// <summary>
	/// Tries the four swaps and keeps the largest result. The strict comparison means ties keep the
	/// earlier direction in the order top, bottom, left, right. pair is the neighbour in the
	/// winning direction.
	/// </summary>
	public virtual int GetSwapSolutionAvailable( out Tile pair ){
		var tempCount = 0;
		Solution tempSolution = new Solution();
		NeighbourDirection tempDirection = NeighbourDirection.TOP;
		NeighbourDirection tempDir = NeighbourDirection.TOP;
		var tempNeighbourSolutionForDirection = GetSwapSolutionForDirection( tempDir );
		if(tempNeighbourSolutionForDirection != null && tempSolution.Count < tempNeighbourSolutionForDirection.Count){
			tempSolution = tempNeighbourSolutionForDirection;
			tempDirection = tempDir;
		}

		tempDir = NeighbourDirection.BOTTOM;
		tempNeighbourSolutionForDirection = GetSwapSolutionForDirection( tempDir );
		if(tempNeighbourSolutionForDirection != null && tempSolution.Count < tempNeighbourSolutionForDirection.Count){
			tempSolution = tempNeighbourSolutionForDirection;
			tempDirection = tempDir;
		}

		tempDir = NeighbourDirection.LEFT;
		tempNeighbourSolutionForDirection = GetSwapSolutionForDirection( tempDir );
		if(tempNeighbourSolutionForDirection != null && tempSolution.Count < tempNeighbourSolutionForDirection.Count){
			tempSolution = tempNeighbourSolutionForDirection;
			tempDirection = tempDir;
		}

		tempDir = NeighbourDirection.RIGHT;
		tempNeighbourSolutionForDirection = GetSwapSolutionForDirection( tempDir );
		if(tempNeighbourSolutionForDirection != null && tempSolution.Count < tempNeighbourSolutionForDirection.Count){
			tempSolution = tempNeighbourSolutionForDirection;
			tempDirection = tempDir;
		}

		if(tempSolution.Count > 0){
			pair = GetNeighbourTile(tempDirection, TileCompareOption.ALL); //always has one, no need null-checking
		}else{
			pair = null;
		}

		tempCount = tempSolution.Count;

		return tempCount;
	}

	/// <summary>
	/// Simulates moving this tile's data into the neighbour's cell and scans from there along both
	/// axes. The scan back toward this tile's cell is skipped; for example, when the neighbour is
	/// above, its downward scan is left out. Returns null when there is no neighbour or it is not
	/// interactable.
	/// </summary>
	public Solution GetSwapSolutionForDirection( NeighbourDirection direction ){
		Solution sV = new Solution();
		Solution sH = new Solution();
		Solution lineTiles = new Solution();
		Tile tempNeighbour = GetNeighbourTile( direction, TileCompareOption.ALL);
		if(tempNeighbour != null){
			if(tempNeighbour.IsInteractable()){
				if(direction != NeighbourDirection.BOTTOM){
					sV.Combine( tempNeighbour.GetSameNeighbourForTileDataWithDirection( NeighbourDirection.TOP, tileData ) );
				}
				if(direction != NeighbourDirection.TOP){
					sV.Combine( tempNeighbour.GetSameNeighbourForTileDataWithDirection( NeighbourDirection.BOTTOM, tileData ) );
				}
				

				if(sV.Count >= 2){
					lineTiles.Combine(sV);
				}

				if(direction != NeighbourDirection.RIGHT){
					sH.Combine( tempNeighbour.GetSameNeighbourForTileDataWithDirection( NeighbourDirection.LEFT, tileData ) );
				}
				if(direction != NeighbourDirection.LEFT){
					sH.Combine( tempNeighbour.GetSameNeighbourForTileDataWithDirection( NeighbourDirection.RIGHT, tileData ) );
				}

				if(sH.Count >= 2 ){
					lineTiles.Combine(sH);
				}
				return lineTiles;
			}
		}else{
			return null;
		}

		return null;
	}

	/// <summary>
	/// Maps the direction to a unit vector; SELF or any other value yields an empty result.
	/// </summary>
	public Solution GetSameNeighbourForTileDataWithDirection( NeighbourDirection direction, TileData td ){
		Solution s = new Solution();

		switch (direction) {
		case NeighbourDirection.TOP:
				s = GetSameNeighbourForTileData(Vector2.up, Math.Abs( _matchThreeSetting.tileGap.y ) * _matchThreeSetting.Row, td);
			break;
		case NeighbourDirection.BOTTOM:
				s = GetSameNeighbourForTileData(Vector2.down, Math.Abs( _matchThreeSetting.tileGap.y ) * _matchThreeSetting.Row, td);
			break;
		case NeighbourDirection.LEFT:
				s = GetSameNeighbourForTileData(Vector2.left, Math.Abs( _matchThreeSetting.tileGap.x ) * _matchThreeSetting.Column, td);
			break;
		case NeighbourDirection.RIGHT:
				s = GetSameNeighbourForTileData(Vector2.right, Math.Abs( _matchThreeSetting.tileGap.x ) * _matchThreeSetting.Column, td);
			break;
		}

		return s;
	}

	/// <summary>
	/// Same direction mapping for the general scan; SELF yields an empty result.
	/// </summary>
	public Solution GetAllNeighbourTile( NeighbourDirection direction, TileCompareOption tileCompareOption ){

		Solution s = new Solution();

		switch (direction) {
		case NeighbourDirection.TOP:
				s = GetTargetNeighbour(Vector2.up, Math.Abs( _matchThreeSetting.tileGap.y ) * _matchThreeSetting.Row, tileCompareOption);
			break;
		case NeighbourDirection.BOTTOM:
				s = GetTargetNeighbour(Vector2.down, Math.Abs( _matchThreeSetting.tileGap.y ) * _matchThreeSetting.Row, tileCompareOption);
			break;
		case NeighbourDirection.LEFT:
				s = GetTargetNeighbour(Vector2.left, Math.Abs( _matchThreeSetting.tileGap.x ) * _matchThreeSetting.Column, tileCompareOption);
			break;
		case NeighbourDirection.RIGHT:
				s = GetTargetNeighbour(Vector2.right, Math.Abs( _matchThreeSetting.tileGap.x ) * _matchThreeSetting.Column, tileCompareOption);
			break;
		}

		return s;
	}

	/// <summary>
	/// Returns the tile in the adjacent cell when it passes the comparison, skipping cells covered
	/// by this tile; otherwise null.
	/// </summary>
	public Tile GetNeighbourTile(NeighbourDirection direction, TileCompareOption tileCompareOption = TileCompareOption.ALL){

		Solution s = GetAllNeighbourTile(direction, tileCompareOption);
		if(s.Count > 0){
			return s[0];
		}else{
			return null;
		}
	}

	/// <summary>
	/// Rows grow downward here, so a row offset of −1 means TOP. Rows are tested before columns.
	/// For non-adjacent tiles, and multi-cell pairs whose origins are not exactly one step apart,
	/// the result is SELF.
	/// </summary>
	public NeighbourDirection GetNeighbourDirection(Tile other){
		if(IsAdjacentWith(other)){
			if((other.row - row) == -1){
				return NeighbourDirection.TOP;
			}
			if((other.row - row) == 1){
				return NeighbourDirection.BOTTOM;
			}
			if((other.column - column) == -1){
				return NeighbourDirection.LEFT;
			}
			if((other.column - column) == 1){
				return NeighbourDirection.RIGHT;
			}
			return NeighbourDirection.SELF;
		}else{
			return NeighbourDirection.SELF;
		}
	}
	#endregion

	/// <summary>
	/// True when any goal targets this tile's data.
	/// </summary>
	public virtual bool IsInGoal( List<GoalProgress> progress ){
		for(int i = progress.Count, j = 0; j < i; j++){
			if(progress[j].goal.dataTarget.Equals( tileData)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A tile's important grid is its own cell; subclasses may return a different one.
	/// </summary>
	public virtual GridTile ImportantTargetGrid{
		get{
			return grid;
		}
	}

	public void Reshuffle_GrowShrinkAnimation( bool shrink ){
		StartCoroutine(Reshuffle_GrowShrinkAnimationCoroutine(shrink));
	}

	/// <summary>
	/// Shrinking goes from full size to zero and growing the reverse, interpolated with Slerp over
	/// the configured duration. The scale is set to the exact target at the end.
	/// </summary>
	private IEnumerator Reshuffle_GrowShrinkAnimationCoroutine( bool shrink ){

		var originScale = Vector3.one;
		var targetScale = Vector3.zero;

		if(!shrink){
			originScale = Vector3.zero;
			targetScale = Vector3.one;
		}

		var currTimer = 0f;
		while (currTimer < 1f){
			currTimer += Time.deltaTime / _matchThreeSetting.reshuffleShrinkAnimationDuration; 
			if(currTimer > 1f) currTimer = 1f;
			transform.localScale = Vector3.Slerp(originScale, targetScale, currTimer);
			yield return null;
		}
		transform.localScale = targetScale;
	}

	/// <summary>
	/// ALL accepts any tile, SAME needs both tiles matchable with equal data, and TARGET needs both
	/// matchable with the other tile's data equal to this tile's flip pair.
	/// </summary>
	public enum TileCompareOption{
		ALL = 0,
		SAME = 1,
		TARGET = 2
	}
}
