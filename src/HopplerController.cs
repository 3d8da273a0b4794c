/*
 * Keeps Hopplers grouped by their layered-cake tile data, along with the board tiles whose entity
 * data matches one of those groups. Initialize fills both collections, subscribes to despawn
 * signals and registers with the board pool as a special end-turn step. Dispose undoes the
 * subscriptions and the registration. On each end turn, every hoppler is sent to a random free
 * matching tile other than the one it sits on. The coroutine then waits until no hoppler is flying
 * before setting finishSpecial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using UnityEngine;
using Zenject;

public class HopplerController : IDisposable, ISpecialEndTurn
{
	[Inject] private MatchThreeBoard        board;
	[Inject] private BoardPool              boardPool;
	[Inject] private MatchThreeSignal.EntityDespawnedSignal entityDespawnedSignal;
	[Inject] private MatchThreeSignal.TileDespawnedSignal tileDespawnedSignal;
	[Inject] private CoroutineManager coroutineManager;
	/// <summary>
	/// Keys are layeredCakeTileData. A key is removed as soon as its list becomes empty.
	/// </summary>
	private  Dictionary<AbstractAssetData, List<Hoppler>> hopplers;
	/// <summary>
	/// Candidate destination tiles. The list is filled once in Initialize and afterwards only
	/// shrinks as tiles despawn.
	/// </summary>
	private  List<Tile> tileDestinations;
	
	public HopplerController()
	{

	}

	public void Initialize()
	{
		hopplers         = new Dictionary<AbstractAssetData, List<Hoppler>>();
		tileDestinations = new List<Tile>();
		// Hopplers must be collected first, because the tile scan below keeps only tiles whose
		// entity data is already a key.
		boardPool.ExecuteActionOnAllSpecials(delegate(EntityBehaviour obj)
		{
			if (obj is Hoppler) AddHoppler((Hoppler)obj);
		});
		board.ExecuteActionOnAllTile(delegate(Tile tile)
		{
			// A tile becomes a destination when its entity data is a key of some hoppler group.
			if (hopplers.ContainsKey(tile.entityBehaviourData.entityData))
			{
				tileDestinations.Add(tile);
			}
		});

		entityDespawnedSignal.Listen(HandleEntityDespawned);
		tileDespawnedSignal.Listen(HandleTileDespawned);
		boardPool.AddSpecialEndTurn(this);
	}

	public void Dispose()
	{
		entityDespawnedSignal.Unlisten(HandleEntityDespawned);
		tileDespawnedSignal.Unlisten(HandleTileDespawned);
		boardPool.RemoveSpecialEndTurn(this);
	}

	public bool finishSpecial { get; set; }
	public int  endTurnOrder  { get { return SpecialEndTurnSortOrder.END_TURN_ORDER_HOPPLER; } }

	public void OnSpecialEndTurn()
	{
		finishSpecial = false;
		coroutineManager.StartCoroutine(MoveHopplers());
	}

	private void HandleEntityDespawned(EntityBehaviour obj)
	{
		if (obj is Hoppler)
		{
			RemoveHoppler((Hoppler)obj);
		}
	}

	private void HandleTileDespawned(Tile tile, TileEntityData tileEntityData)
	{
		// Tiles despawn often, so the Count check skips the linear Contains search when no
		// destinations remain.
		if (tileDestinations.Count > 0 && tileDestinations.Contains(tile))
		{
			tileDestinations.Remove(tile);
		}
	}

	private void AddHoppler(Hoppler newHoppler)
	{
		if (newHoppler == null)
		{
			return;
		}

		// A hoppler with no layered-cake data joins no group, so it is never moved.
		if (newHoppler.layeredCakeTileData != null)
		{
			if (!hopplers.ContainsKey(newHoppler.layeredCakeTileData))
			{
				hopplers.Add(newHoppler.layeredCakeTileData, new List<Hoppler>());
			}

			// The guard stops a hoppler from being added to its group twice.
			if (!hopplers[newHoppler.layeredCakeTileData].Contains(newHoppler))
			{
				hopplers[newHoppler.layeredCakeTileData].Add(newHoppler);
			}
		}
	}

	private void RemoveHoppler(Hoppler hopplerObject)
	{
		if (hopplerObject == null)
		{
			return;
		}

		if (hopplerObject.layeredCakeTileData != null)
		{
			if (!hopplers.ContainsKey(hopplerObject.layeredCakeTileData))
			{
				return;
			}

			if (hopplers[hopplerObject.layeredCakeTileData].Contains(hopplerObject))
			{
				// The hoppler is also dropped from the board pool's special tiles.
				boardPool.RemoveSpecialTile(hopplerObject);
				hopplers[hopplerObject.layeredCakeTileData].Remove(hopplerObject);
				// Removing the empty group keeps the key lookups below limited to living hopplers.
				if (hopplers[hopplerObject.layeredCakeTileData].Count <= 0)
				{
					hopplers.Remove(hopplerObject.layeredCakeTileData);
				}
			}
		}
	}

	private IEnumerator MoveHopplers()
	{
		if (hopplers.Count > 0)
		{
			// Free spots are rebuilt every turn from the destinations that exist and have no
			// decoration, grouped by key.
			Dictionary<AbstractAssetData, List<Tile>> spots = new Dictionary<AbstractAssetData, List<Tile>>();
			for (int i = 0, tileSpotCount = tileDestinations.Count; i < tileSpotCount; i++)
			{
				Tile destination = tileDestinations[i];
				if (destination != null)
				{
					bool freeSpot = !destination.HasDecoration();
					if (freeSpot && hopplers.ContainsKey(destination.entityBehaviourData.entityData))
					{
						if (!spots.ContainsKey(destination.entityBehaviourData.entityData))
						{
							spots.Add(destination.entityBehaviourData.entityData, new List<Tile>());
						}

						spots[destination.entityBehaviourData.entityData].Add(destination);
					}
				}
			}

			using (Dictionary<AbstractAssetData, List<Hoppler>>.Enumerator eH = hopplers.GetEnumerator())
			{
				while (eH.MoveNext())
				{
					var hopplerObject = eH.Current;
					if (!spots.ContainsKey(hopplerObject.Key))
					{
						continue;
					}

					for (int h = hopplerObject.Value.Count, i = 0; i < h; i++)
					{
						// Once a group's spots run out its key is removed, and the group's
						// remaining hopplers stay where they are.
						if (!spots.ContainsKey(hopplerObject.Key))
						{
							break;
						}

						// The spot list is copied so that excluding this hoppler's current cake
						// does not remove that tile for the other hopplers in the group. Example:
						// with spots {A, B}, a hoppler on A must pick B, which leaves {A} for the
						// next hoppler.
						List<Tile> chosenSpotCompatibleForCurrentHoppler = new List<Tile>(spots[hopplerObject.Key]);
						if (hopplerObject.Value[i].currentLayeredCake != null)
						{
							chosenSpotCompatibleForCurrentHoppler.Remove(hopplerObject.Value[i].currentLayeredCake);
						}

						if (chosenSpotCompatibleForCurrentHoppler.Count > 0)
						{
							// Random.Range with integers excludes the upper bound, so any index in
							// the list can be chosen.
							Tile chosenSpot = chosenSpotCompatibleForCurrentHoppler[UnityEngine.Random.Range(0, chosenSpotCompatibleForCurrentHoppler.Count)];
							if (chosenSpot != null)
							{
								hopplerObject.Value[i].MoveToCake(chosenSpot);
								// Taking the spot out of the shared pool stops two hopplers from
								// landing on the same tile.
								spots[hopplerObject.Key].Remove(chosenSpot);
								if (spots[hopplerObject.Key].Count <= 0)
								{
									spots.Remove(hopplerObject.Key);
								}
							}
						}
					}
				}
			}

			bool flyingHopplerExist = false;
			// The loop polls once per frame until no hoppler reports isFlying. It always yields at
			// least one frame.
			do
			{
				flyingHopplerExist = false;
				using (Dictionary<AbstractAssetData, List<Hoppler>>.Enumerator eH = hopplers.GetEnumerator())
				{
					while (eH.MoveNext())
					{
						var hopplerObject = eH.Current;
						for (int h = hopplerObject.Value.Count, i = 0; i < h; i++)
						{
							if (hopplerObject.Value[i].isFlying)
							{
								flyingHopplerExist = true;
								break;
							}
						}

						if (flyingHopplerExist)
						{
							break;
						}
					}
				}

				yield return null;
			} while (flyingHopplerExist);
		}

		// With no hopplers the coroutine reaches this line directly, without yielding.
		finishSpecial = true;
	}
}
