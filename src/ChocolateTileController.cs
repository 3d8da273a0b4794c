/*
 * Tracks the chocolate tiles on the board and spreads chocolate at the end of each turn.
 * Initialize fills the list from a board scan, and the spawn and despawn handlers keep it current;
 * each of these calls RefreshChocolateSystem. That method registers this object as a board-pool
 * end-turn special and attaches both signal listeners only while the list is non-empty.
 * OnSpecialEndTurn sorts each chocolate type's candidate tiles into goal, explosive and other
 * buckets, then converts up to maxChocolateReplicate picks per type into that chocolate. A despawn
 * sets chocolateDestroyed, which can skip one turn's spread and is cleared afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class ChocolateTileController : System.IDisposable, ISpecialEndTurn
{
	[Inject] LevelData levelData;
	[Inject] MatchThreeBoard board;
	[Inject] BoardPool boardPool;
	[Inject] TileSpawnedSignal tileSpawnedSignal;
	[Inject] TileDespawnedSignal tileDespawnedSignal;
	[Inject] MatchThreeSpecialSetting specialSetting;
	[Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;

	/// <summary>
	/// Holds no duplicates, because the spawn handler checks Contains before adding; its count
	/// alone decides whether the system is active.
	/// </summary>
	private List<ChocolateTile> allChocolates;
	/// <summary>
	/// True exactly while the end-turn registration and both signal listeners are attached, so
	/// Dispose knows whether there is anything to unlisten.
	/// </summary>
	private bool chocolateExists = false;
	/// <summary>
	/// Set when a tracked chocolate despawns and cleared at the end of every OnSpecialEndTurn, so
	/// it reports a destruction within the current turn only.
	/// </summary>
	public bool chocolateDestroyed { get; private set; }

	/// <summary>
	/// Replaces the list with a fresh board scan; if the scan finds no chocolate, no listener is
	/// attached and the controller stays inactive.
	/// </summary>
	public void Initialize()
	{
		allChocolates = new List<ChocolateTile>();

		board.ExecuteActionOnAllTile((Tile tile) =>
		{
			if (tile != null && tile is ChocolateTile)
			{
				allChocolates.Add((ChocolateTile)tile);
			}
		});

		RefreshChocolateSystem();
	}

	public void Dispose()
	{
		if(chocolateExists)
		{
			tileSpawnedSignal.Unlisten(HandleOnTileSpawned);
			tileDespawnedSignal.Unlisten(HandleOnTileDespawned);
		}
	}

	/// <summary>
	/// Acts only on transitions: active with an empty list stops, inactive with a non-empty list
	/// starts, and any other call does nothing, so listeners are never added twice. Example: the
	/// list drops from 1 to 0 after a despawn, which deregisters and unlistens.
	/// </summary>
	private void RefreshChocolateSystem()
	{
		if (chocolateExists)
		{
			if (allChocolates.Count == 0)
			{
				boardPool.RemoveSpecialEndTurn(this);
				tileSpawnedSignal.Unlisten(HandleOnTileSpawned);
				tileDespawnedSignal.Unlisten(HandleOnTileDespawned);
				chocolateExists = false;
				if (Debug.isDebugBuild)
				{
					Debug.Log("<color=#AA5500>Chocolate Spawner Stop!!</color>");
				}
			}
		}
		else
		{
			if (allChocolates.Count > 0)
			{
				boardPool.AddSpecialEndTurn(this);
				tileSpawnedSignal.Listen(HandleOnTileSpawned);
				tileDespawnedSignal.Listen(HandleOnTileDespawned);
				chocolateExists = true;
				if (Debug.isDebugBuild)
				{
					Debug.Log("<color=#AA5500>Chocolate Spawner Start!!</color>");
				}
			}
		}
	}

	private void HandleOnTileSpawned(Tile newTile)
	{
		if(newTile is ChocolateTile && !allChocolates.Contains((ChocolateTile)newTile))
		{
			allChocolates.Add((ChocolateTile)newTile);
			RefreshChocolateSystem();
		}
	}

	/// <summary>
	/// Only despawns of tracked chocolates count, so other tiles never set the destroyed flag.
	/// </summary>
	private void HandleOnTileDespawned(Tile despawnedTile, TileEntityData despawner)
	{
		if (despawnedTile is ChocolateTile && allChocolates.Contains((ChocolateTile)despawnedTile))
		{
			//FOR LATE DESTROY IN AFTER MATCH ONLY
			chocolateDestroyed = true;
			allChocolates.Remove((ChocolateTile)despawnedTile);
			RefreshChocolateSystem();
		}
	}

	/// <summary>
	/// Held false while spreading runs and set true once OnSpecialEndTurn returns control.
	/// </summary>
	public bool finishSpecial { get; set; }
	public int endTurnOrder { get { return SpecialEndTurnSortOrder.END_TURN_ORDER_CHOCOLATE; } }

	public void OnSpecialEndTurn()
	{
		finishSpecial = false;

		//if this condition !(chocolateDestroyed && specialSetting.requireChocoNotDestroyed) then Chokolate always spread
		if (!chocolateDestroyed || !specialSetting.requireChocoNotDestroyed)
		{
			List<TileData> allChocolatesType = new List<TileData>();

			// Buckets are keyed by chocolate TileData, so chocolates of one type share one
			// candidate pool, and a tile offered by two chocolates is stored once.
			Dictionary<TileData, List<Tile>> inObjTiles = new Dictionary<TileData, List<Tile>>();

			Dictionary<TileData, List<Tile>> explosiveInTiles = new Dictionary<TileData, List<Tile>>();

			Dictionary<TileData, List<Tile>> noneInObjTiles = new Dictionary<TileData, List<Tile>>();

			//here get possible chocolate speader, evaluate the priority and collect it
			int chocolatesCount = allChocolates.Count;
			for (int i = 0; i < chocolatesCount; i++)
			{
				bool validChocolate = allChocolates[i].IsValidToSpreadChocolate();
				if (validChocolate)
				{
					List<Tile> candidates = allChocolates[i].GetChocolateCandidates();

					// The data checks come after GetChocolateCandidates, so a chocolate without
					// entity data is dropped even though its candidates were fetched.
					if (allChocolates[i].entityBehaviourData == null)
					{
						continue;
					}

					TileData currentChocolateTileData = (TileData)allChocolates[i].entityBehaviourData.entityData;

					if (currentChocolateTileData == null)
					{
						continue;
					}

					if (!allChocolatesType.Contains(currentChocolateTileData))
					{
						allChocolatesType.Add(currentChocolateTileData);
					}

					int candidatesCount = candidates.Count;
					for (int j = 0; j < candidatesCount; j++)
					{
						if (candidates[j].entityBehaviourData == null)
						{
							continue;
						}

						if (candidates[j].entityBehaviourData.entityData == null)
						{
							continue;
						}

						bool candidateContainObjectiveData = bookKeepingMatchThreeData.GoalContainData(candidates[j].entityBehaviourData.entityData);

						// A goal-matching candidate lands in the goal bucket only if the level's
						// random tile data contains it; otherwise it is dropped and never reaches
						// the explosive or other buckets.
						if (candidateContainObjectiveData)
						{
							bool isContainedInLevelData = levelData.RandomContainTileData((TileData)candidates[j].entityBehaviourData.entityData);

							if (isContainedInLevelData)
							{
								if (!inObjTiles.ContainsKey(currentChocolateTileData))
								{
									inObjTiles.Add(currentChocolateTileData, new List<Tile>());
								}

								if (!inObjTiles[currentChocolateTileData].Contains(candidates[j]))
								{
									inObjTiles[currentChocolateTileData].Add(candidates[j]);
								}
							}
						}

						else if (candidates[j].IsExplosive)
						{
							// Only candidates that match no goal can land here, so goal tiles are
							// never treated as explosives.
							if (!explosiveInTiles.ContainsKey(currentChocolateTileData))
							{
								explosiveInTiles.Add(currentChocolateTileData, new List<Tile>());
							}

							if (!explosiveInTiles[currentChocolateTileData].Contains(candidates[j]))
							{
								explosiveInTiles[currentChocolateTileData].Add(candidates[j]);
							}
						}

						else
						{
							if (!noneInObjTiles.ContainsKey(currentChocolateTileData))
							{
								noneInObjTiles.Add(currentChocolateTileData, new List<Tile>());
							}

							if (!noneInObjTiles[currentChocolateTileData].Contains(candidates[j]))
							{
								noneInObjTiles[currentChocolateTileData].Add(candidates[j]);
							}
						}
					}
				}
			}

			int chocolateTypeCount = allChocolatesType.Count;
			if (Debug.isDebugBuild)
			{
				Debug.Log("random for choco type " + chocolateTypeCount);
			}

			for (int i = 0; i < chocolateTypeCount; i++)
			{
				// Each type can convert at most this many tiles per turn, however many chocolates
				// of that type exist.
				int maxReplicate = specialSetting.maxChocolateReplicate;
				TileData type = allChocolatesType[i];

				for (int j = 0; j < maxReplicate; j++)
				{
					// Recomputed on every pass because each pick removes its tile from its bucket,
					// so a tile is never converted twice.
					bool havInObj = inObjTiles.ContainsKey(type) && inObjTiles[type].Count > 0;
					bool havNoneObj = noneInObjTiles.ContainsKey(type) && noneInObjTiles[type].Count > 0;
					bool havExplosive = explosiveInTiles.ContainsKey(type) && explosiveInTiles[type].Count > 0;

					Tile selectedReplicate = null;

					//if exists objective
					if (havInObj)
					{
						if (Debug.isDebugBuild)
						{
							Debug.Log("<color=#AA5500>Chocolate Spawn On Objective</color>");
						}

						selectedReplicate = inObjTiles[type][UnityEngine.Random.Range(0, inObjTiles[type].Count)];
						inObjTiles[type].Remove(selectedReplicate);
					}

					//if doesn't exists 
					else
					{
						if (havNoneObj)
						{
							// The integer Range excludes its maximum, giving 0 to 99, so a chance
							// of 30 takes the random pick in 30 of 100 cases.
							int random = UnityEngine.Random.Range(0, 100);
							int chance = specialSetting.chocoSpawnerTargetChance;
							if (random < chance)
							{
								if (Debug.isDebugBuild)
								{
									Debug.Log("<color=#AA5500>Chocolate Spawn On All Random</color>");
								}

								selectedReplicate = noneInObjTiles[type][UnityEngine.Random.Range(0, noneInObjTiles[type].Count)];
								noneInObjTiles[type].Remove(selectedReplicate);
							}

							//just target without probability
							else
							{
								if (Debug.isDebugBuild)
								{
									Debug.Log("<color=#AA5500>Chocolate Spawn On Top Spawner</color>");
								}

								//target for none in objective
								int biggestRow = 100000;
								int noneCount = noneInObjTiles[type].Count;
								List<Tile> noneChocos = new List<Tile> ();
								// Keeps every tile sharing the lowest row index. Example: rows 3,
								// 1, 1, 5 leave the two tiles on row 1, and one of them is chosen
								// at random.
								for (int noneCounter = 0; noneCounter < noneCount; noneCounter++)
								{
									int rowTile = noneInObjTiles[type][noneCounter].row;
									if (rowTile < biggestRow)
									{
										//remove all data befor if the decline rate
										biggestRow = noneInObjTiles[type][noneCounter].row;
										noneChocos.Clear();
									}

									if (rowTile == biggestRow)
									{
										noneChocos.Add(noneInObjTiles[type][noneCounter]);
									}
								}

								selectedReplicate = noneChocos[UnityEngine.Random.Range(0, noneChocos.Count)];
								noneInObjTiles[type].Remove(selectedReplicate);
							}
						}

						else if (havExplosive)
						{
							if (Debug.isDebugBuild)
							{
								Debug.Log("<color=#AA5500>Chocolate Spawn On Explosive</color>");
							}

							//target for explosive
							selectedReplicate = explosiveInTiles[type][UnityEngine.Random.Range(0, explosiveInTiles[type].Count)];
							explosiveInTiles[type].Remove(selectedReplicate);
						}

						else
						{
							if (Debug.isDebugBuild)
							{
								Debug.Log("<color=#AA5500>Chocolate Spawn NO NO NO !!!</color>");
							}

							selectedReplicate = null;
						}
					}

					// Null when every bucket is empty, so the remaining replicate passes do
					// nothing.
					if (selectedReplicate != null)
					{
						// The old tile is despawned before ChangeToTile turns it into the
						// chocolate type, and the new tile then plays its Idle2 frame animation.
						selectedReplicate.DespawnTileOnly();
						Tile newChocolate = selectedReplicate.ChangeToTile(type);
						newChocolate.tileFrameAnimator.Idle2();
					}
				}
			}
		}

		// Cleared even when spreading was skipped, so a destruction suppresses at most one turn.
		chocolateDestroyed = false;
		finishSpecial = true;
	}
}
