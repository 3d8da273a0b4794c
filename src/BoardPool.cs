/*
 * Keeps board-wide bookkeeping for a match-three level and answers queries over the injected
 * board. Per-TileData counts, current and lifetime, are kept only for tile kinds whose level limit
 * is not -1. Callers feed these counts through AddTileOnBoardCount, and TileOnBoardAlreadyMax
 * reads them. Special tiles and end-turn controllers are held in lists, and the end-turn list
 * stays sorted by endTurnOrder, with the running system's flag updated on each change.
 * CheckGlobalEntityType alone fills the asset type list, so it must run before BoardHasEntityType
 * can return true.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class BoardPool
{
	[Inject]
	private DiContainer container;
	[Inject]
	private LevelData _newLevelData;
	[Inject]
	private MatchThreeBoard grids;
	[Inject]
	private BookKeepingMatchThreeData bookKeepingMatchThreeData;

	/// <summary>
	/// Current count for each limited TileData; negative additions lower it.
	/// </summary>
	private Dictionary<TileData, int> onBoardTileCount;
	/// <summary>
	/// Total ever added for each limited TileData. Only positive additions count, so removals never
	/// lower it.
	/// </summary>
	public Dictionary<TileData, int> lifeTimeTileCount { get; private set; }

	public List<EntityBehaviour> specialTiles;
	public List<ISpecialEndTurn> specialEndTurns;

	/// <summary>
	/// Distinct asset types placed by the level layout, filled by CheckGlobalEntityType.
	/// </summary>
	private List<AbstractAssetData> globalEntityTypeList;
	[HideInInspector] public int OnTiledTile;
	[HideInInspector] public int expectedTileCount;

	/// <summary>
	/// The collections are built here because Zenject fills the [Inject] fields only after
	/// construction, so those fields cannot be used yet.
	/// </summary>
	public BoardPool()
	{
		onBoardTileCount = new Dictionary<TileData, int>();
		lifeTimeTileCount = new Dictionary<TileData, int>();
		specialTiles = new List<EntityBehaviour>();
		specialEndTurns = new List<ISpecialEndTurn>();
		globalEntityTypeList = new List<AbstractAssetData>();
	}

	/// <summary>
	/// Clears both count tables. The special lists and the asset type list are left as they are.
	/// </summary>
	public void ResetTileCount()
	{
		onBoardTileCount.Clear();
		lifeTimeTileCount.Clear();
	}

	public void RemoveSpecialTile(EntityBehaviour eb)
	{
		if(specialTiles.Contains(eb))
		{
			specialTiles.Remove(eb);
		}
	}

	public void ExecuteActionOnAllSpecials(System.Action<EntityBehaviour> action)
	{
		specialTiles.ForEach(action);
	}

	/// <summary>
	/// A controller joining the end-turn pass (chocolate, hoppler) takes its place by endTurnOrder;
	/// the running system runs the pass while any is listed.
	/// </summary>
	public void AddSpecialEndTurn(ISpecialEndTurn specialEndTurn)
	{
		// Keeps the list sorted by endTurnOrder. The new controller goes before the first one with
		// a strictly higher order, or at the end when none is higher, so equal orders run in the
		// order they joined. Example: with orders 1, 3, 3, 5 and a new 3, the index is 3, which
		// places it after both 3s. A controller that is already listed is not added twice.
		if(!specialEndTurns.Contains(specialEndTurn))
		{
			int index = specialEndTurns.FindIndex(x => x.endTurnOrder > specialEndTurn.endTurnOrder);
			specialEndTurns.Insert(index < 0 ? specialEndTurns.Count : index, specialEndTurn);
		}
		// The flag is recomputed even when nothing was added, and the running system is resolved
		// from the container on each call.
		container.Resolve<MatchThreeRunningSystem>().hasSpecialEndTurn = specialEndTurns.Count > 0;
	}

	public void RemoveSpecialEndTurn(ISpecialEndTurn specialEndTurn)
	{
		specialEndTurns.Remove(specialEndTurn);
		container.Resolve<MatchThreeRunningSystem>().hasSpecialEndTurn = specialEndTurns.Count > 0;
	}

	/// <summary>
	/// Walks every cell of the level data, column by column, and adds its grid data, grid
	/// decorations, tile data and tile decorations. It then adds each special entity's data.
	/// </summary>
	public void CheckGlobalEntityType()
	{
		int column = _newLevelData.Column;
		int row = _newLevelData.Row;
		TileProperties tileProperties;
		int count = 0;
		for(int itrCol = 0; itrCol < column; itrCol++)
		{
			for(int itrRow = 0; itrRow < row; itrRow++)
			{
				tileProperties = _newLevelData.TilePropertiesArray[itrCol, itrRow];
				AddGlobalEntityType(tileProperties.GridData);
				count = tileProperties.GridDecorationDatas.Count;
				for(int itrDeco = 0; itrDeco < count; itrDeco++)
				{
					AddGlobalEntityType(tileProperties.GridDecorationDatas[itrDeco].GridDecorationData);
				}
				AddGlobalEntityType(tileProperties.TileData);
				count = tileProperties.TileDecorationDatas.Count;
				for(int itrDeco = 0; itrDeco < count; itrDeco++)
				{
					AddGlobalEntityType(tileProperties.TileDecorationDatas[itrDeco].TileDecorationData);
				}
			}
		}
		count = _newLevelData.specialEntities.Count;
		for(int itr = 0; itr < count; itr++)
		{
			AddGlobalEntityType(_newLevelData.specialEntities[itr].entityData);
		}
	}

	/// <summary>
	/// Adds an asset only once, using a linear search. A null asset can be stored, yet
	/// BoardHasEntityType never reports null as present.
	/// </summary>
	private void AddGlobalEntityType(AbstractAssetData entityType)
	{
		if(globalEntityTypeList == null)
		{
			globalEntityTypeList = new List<AbstractAssetData>();
		}
		if(!globalEntityTypeList.Contains(entityType))
		{
			globalEntityTypeList.Add(entityType);
		}
	}

	public bool BoardHasEntityType(AbstractAssetData entityType)
	{
		return globalEntityTypeList != null && entityType != null && globalEntityTypeList.Contains(entityType);
	}

	/// <summary>
	/// Clamps at zero: with 2 on tiles, an addition of -5 leaves 0.
	/// </summary>
	public void AddOnTiled(int addition)
	{
		OnTiledTile += addition;
		if(OnTiledTile < 0)
		{
			OnTiledTile = 0;
		}
	}

	/// <summary>
	/// Picks uniformly among the distinct kinds of matchable tiles on the board, not among the
	/// tiles themselves. With ten red tiles and one blue tile, each kind has even odds.
	/// </summary>
	public TileData GetRandomMatchable()
	{
		List<TileData> candidateTileData = new List<TileData>();
		List<GridTile> gridTiles;
		for(int c = 0, tileGridCount = this.grids.Count; c < tileGridCount; c++)
		{
			gridTiles = this.grids[c];
			for(int d = 0, tileGridItr = gridTiles.Count; d < tileGridItr; d++)
			{
				if(gridTiles[d].HasTile() && gridTiles[d].tile.IsMatchable() && !candidateTileData.Contains(gridTiles[d].tile.tileData))
				{
					candidateTileData.Add(gridTiles[d].tile.tileData);
				}
			}
		}
		if(candidateTileData.Count > 0)
		{
			return candidateTileData[Random.Range(0, candidateTileData.Count)];
		}
		else
		{
			// When no matchable tile is on the board, this draws from the level data until a
			// matchable kind comes up.
			TileData tileData = null;
			do 
			{
				tileData = _newLevelData.GetRandomTileData(true, null, false, true);
			}while(!tileData.matchable);
			return tileData;
		}
	}

	/// <summary>
	/// Unlimited kinds (limit -1) are ignored. Example: adding +2 and then -1 leaves 1 on the board
	/// and 2 lifetime.
	/// </summary>
	public void AddTileOnBoardCount(TileData td, int addition)
	{
		if(_newLevelData.GetTileDataLimit(td) != -1)
		{
			if(!onBoardTileCount.ContainsKey(td))
			{
				onBoardTileCount.Add(td, 0);
			}
			if(!lifeTimeTileCount.ContainsKey(td))
			{
				lifeTimeTileCount.Add(td, 0);
			}

			if(addition > 0)
			{
				lifeTimeTileCount[td] = lifeTimeTileCount[td] + addition;
			}
			onBoardTileCount[td] = onBoardTileCount[td] + addition;
		}
	}

	/// <summary>
	/// Adds a new T to the grid's GameObject through the container, so its injected fields are
	/// filled, then assigns it as the grid's spawner.
	/// </summary>
	public void SetSpawnerOnGrid<T>(GridTile grid) where T : Component, ITileSpawner
	{
		T tileSpawner = container.InstantiateComponent<T>(grid.gameObject);
		grid.SetTileSpawner(tileSpawner);
	}

	public void SetSpawnerOnGrid(GridTile gridTile, ITileSpawner tileSpawner)
	{
		gridTile.SetTileSpawner(tileSpawner);
	}

	/// <summary>
	/// Returns false for unlimited kinds and for kinds never counted. Otherwise it returns true
	/// once the count reaches the limit, for example a limit of 3 with 3 on the board.
	/// </summary>
	public bool TileOnBoardAlreadyMax(TileData td)
	{
		if(_newLevelData.GetTileDataLimit(td) != -1)
		{
			if(!onBoardTileCount.ContainsKey(td))
			{
				return false;
			}
			return onBoardTileCount[td] >= _newLevelData.GetTileDataLimit(td);
		}
		return false;
	}

	/// <summary>
	/// Collects only matchable tiles whose tileData equals td. With excludeDecoration set,
	/// decorated tiles are skipped.
	/// </summary>
	public List<Tile> GetAllTileWithTileData(TileData td, bool excludeDecoration = false)
	{
		List<Tile> allTileWIthSameTileData = new List<Tile>();
		{
			List<GridTile> gridTiles;
			for(int c = 0, tileGridCount = this.grids.Count; c < tileGridCount; c++)
			{
				gridTiles = this.grids[c];
				for(int d = 0, tileGridItr = gridTiles.Count; d < tileGridItr; d++)
				{
					if(gridTiles[d].HasTile() && gridTiles[d].tile.IsMatchable() && gridTiles[d].tile.tileData.Equals(td))
					{
						if(excludeDecoration && gridTiles[d].tile.HasDecoration())
						{
							continue;
						}
						allTileWIthSameTileData.Add(gridTiles[d].tile);
					}
				}
			}
		}
		return allTileWIthSameTileData;
	}

	/// <summary>
	/// Gathers entities that may point at a goal grid: destroyable undecorated tiles, immortal
	/// tiles, grid cells that hold a tile (decorated ones left out when sendExplosive), and special
	/// tiles implementing IImportantGrid. Targets of entities in an uncompleted goal, minus
	/// excludedGrid, are preferred. Otherwise the method picks a random movable, non-none cell with
	/// a destroyable undecorated tile, which must also be matchable when sendExplosive is set. It
	/// returns null when both lists are empty.
	/// </summary>
	public GridTile GetImportantGrid(bool sendExplosive, List<GridTile> excludedGrid = null)
	{
		List<GridTile> importantGridAdvance = new List<GridTile>();
		List<GridTile> importantGridCandidate = new List<GridTile>();

		List<GoalProgress> allUncompletedGoals = bookKeepingMatchThreeData.GetAllUncompletedGoals();
		List<EntityBehaviour> importantEntities = new List<EntityBehaviour>();

		var grids = this.grids.Count;
		for(int row = 0, rowCount = grids; row < rowCount; row++)
		{
			var columns = this.grids[row].Count;
			List<GridTile> gridTiles = this.grids[row];
			for(int column = 0; column < columns; column++)
			{
				if(gridTiles[column].HasTile())
				{
					if(gridTiles[column].tile.IsDestroyable() && !gridTiles[column].tile.HasDecoration())
					{
						if(gridTiles[column].tile != null)
						{
							if(sendExplosive)
							{
								importantEntities.Add(gridTiles[column].tile);
							}
							else
							{
								importantEntities.Add(gridTiles[column].tile);
							}
						}
					}
					else if(gridTiles[column].tile.tileData.immortal)
					{
						importantEntities.Add(gridTiles[column].tile);
					}

					bool isAddTile = true;
					if(sendExplosive && gridTiles[column].tile.HasDecoration())
					{
						isAddTile = false;
					}

					if(isAddTile)
					{
						if(gridTiles[column] != null)
						{
							importantEntities.Add(gridTiles[column]);
						}
					}
				}

				if(!gridTiles[column].IsNone() && gridTiles[column].IsMoveAble(false) && gridTiles[column].HasTile() && gridTiles[column].tile.IsDestroyable() && !gridTiles[column].tile.HasDecoration())
				{
					if(sendExplosive)
					{
						if(gridTiles[column].tile.IsMatchable())
						{
							importantGridCandidate.Add(gridTiles[column]);
						}
					}
					else
					{
						importantGridCandidate.Add(gridTiles[column]);
					}
					
				}
			}
		}
		for(int itr = 0, totalSpecialTile = specialTiles.Count; itr < totalSpecialTile; itr++)
		{
			if(specialTiles[itr] is IImportantGrid)
			{
				importantEntities.Add(specialTiles[itr]);
			}
		}
		for(int itr = 0, importantEntitiesTotal = importantEntities.Count; itr < importantEntitiesTotal; itr++)
		{
			IImportantGrid importantEntity = importantEntities[itr].GetComponent<IImportantGrid>();
			// With no goals left there are no goal targets, and IsInGoal is not called.
			if(allUncompletedGoals.Count > 0 && importantEntity.IsInGoal(allUncompletedGoals) && importantEntity.ImportantTargetGrid != null)
			{
				// excludedGrid filters only these goal targets, not the fallback candidates.
				if(excludedGrid != null && excludedGrid.Contains(importantEntity.ImportantTargetGrid))
				{
					continue;
				}
				importantGridAdvance.Add(importantEntity.ImportantTargetGrid);
			}
		}
		GridTile chosenGrid = null;
		if(importantGridAdvance.Count > 0)
		{
			chosenGrid = importantGridAdvance[Random.Range(0, importantGridAdvance.Count)];
			return chosenGrid;
		}
		else if(importantGridCandidate.Count > 0)
		{
			chosenGrid = importantGridCandidate[Random.Range(0, importantGridCandidate.Count)];
			return chosenGrid;
		}
		Debug.Log("Important Grid None");
		return null;
	}

	/// <summary>
	/// Visits every tile without stopping early and returns true if any of them is explosive.
	/// </summary>
	public bool BoardHasExplosive()
	{
		bool hasExplosive = false;
		grids.ExecuteActionOnAllTile((obj)=>
		{
			if(obj.IsExplosive)
			{
				hasExplosive = true;
			}
		});
		return hasExplosive;
	}

	/// <summary>
	/// Keeps tiles that are non-null, undecorated and matchable.
	/// </summary>
	public List<Tile> GetAllAnimatableTile()
	{
		List<Tile> animatableTile = new List<Tile>();
		grids.ExecuteActionOnAllTile((obj)=>
		{
			bool addToPool = obj != null && !obj.HasDecoration();
			addToPool = addToPool && obj.IsMatchable();
			if(addToPool)
			{
				animatableTile.Add(obj);
			}
		});
		return animatableTile;
	}
}
