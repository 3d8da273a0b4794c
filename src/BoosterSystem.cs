/*
 * Handles the boosters chosen before a level. On the player's first move it deducts one of each
 * from the player's stock, only once. SpawnInitBooster turns random eligible tiles into explosives
 * tagged as booster-sourced. Initialize and Dispose pair the first-move subscription.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;

using System.Collections.Generic;
public class BoosterSystem : BaseSystem, IInitializable, System.IDisposable
{
	[Inject]
	private MatchThreeSignal.PlayerFirstMoveSignal firstMoveSignal;
	[Inject]
	private PlayerBoosterDataMutator playerBoosterDataMutator;
	[Inject]
	private MatchThreeBoard grids;
	[Inject]
	private MatchThreeAssets matchThreeAssets;
	/// <summary>
	/// Optional binding, so the list is null when not bound, and every use checks for that.
	/// </summary>
	[InjectOptional(Id = "InitBoosters")]
	private List<BoosterData> initBoosters;

	/// <summary>
	/// Keeps the deduction to a single time even if the signal fires again.
	/// </summary>
	private bool boosterDecreased;

	protected override void ExecuteSystem()
	{}

	public void Initialize()
	{
		firstMoveSignal.Listen(HandlePlayerFirstMove);
	}

	public void Dispose()
	{
		firstMoveSignal.Unlisten(HandlePlayerFirstMove);
	}

	private void HandlePlayerFirstMove()
	{
		if(!boosterDecreased)
		{
			boosterDecreased = true;
			if(initBoosters != null)
			{
				for(int itr = 0; itr < initBoosters.Count; itr++)
				{
					// Deducts one per list entry, so a type listed twice is deducted twice.
					playerBoosterDataMutator.AddBoosterAmount(initBoosters[itr].boosterType, -1);
				}
			}
		}
	}

	public void SpawnInitBooster(List<BoosterData> booster)
	{
		if(booster != null && booster.Count > 0)
		{
			List<Tile> candidates = new List<Tile>();
			for(int c = 0, tileGridCount = this.grids.Count; c < tileGridCount; c++)
			{
				var rows = this.grids[c].Count;
				List<GridTile> gridTiles = this.grids[c];
				for(int r = 0; r < rows; r++)
				{
					// Eligible tiles are matchable, entity-matchable, undecorated and not already
					// explosive.
					bool candidated = gridTiles[r].HasTile() && gridTiles[r].tile.IsMatchable() && gridTiles[r].tile.IsEntityMatchable() && !gridTiles[r].tile.HasDecoration();
					if(candidated && !gridTiles[r].tile.IsExplosive)
					{
						candidates.Add(gridTiles[r].tile);
					} 
				}
			}
			if(candidates.Count > 0)
			{
				// Places each booster's explosives in order and removes each chosen tile so none
				// is used twice. Both loops stop when the candidates run out. Example: with
				// boosters holding 2 and 1 explosives and only 2 candidates, the first booster
				// uses both and the third explosive is never placed.
				for(int b = booster.Count, tempCount = 0; tempCount < b; tempCount++)
				{
					for(int i = booster[tempCount].explosives.Count, tempExplosiveCount = 0; tempExplosiveCount < i; tempExplosiveCount++)
					{
						Tile chosen = candidates[Random.Range(0, candidates.Count)];
						// The tile's current content is despawned before the tile becomes the
						// explosive.
						chosen.DespawnTileOnly();
						ExplosiveTile newExplosive = chosen.TurnToNewExplosive(booster[tempCount].explosives[tempExplosiveCount]);
						newExplosive.analytics_bombSource = AnalyticsConst.BombSource.BOOSTER;
						newExplosive.FireBombSpawnedEvent();
						candidates.Remove(chosen);
						if(candidates.Count == 0)
						{
							break;
						}
					}
					if(candidates.Count == 0)
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The explosives of these kinds (win streak rewards), placed on the same candidates as the
	/// loadout's; returns the explosives made.
	/// </summary>
	public List<ExplosiveTile> SpawnInitBooster(List<ExplosiveType> explosiveTypes)
	{
		List<ExplosiveTile> spawned = new List<ExplosiveTile>();
		List<Tile> candidates = new List<Tile>();
		grids.ExecuteActionOnAllTile(tile =>
		{
			if(tile.IsMatchable() && tile.IsEntityMatchable() && !tile.HasDecoration() && !tile.IsExplosive)
			{
				candidates.Add(tile);
			}
		});
		// Stops when the candidates run out, so the returned list may be shorter than
		// explosiveTypes.
		for(int i = 0; i < explosiveTypes.Count && candidates.Count > 0; i++)
		{
			Tile chosen = candidates[Random.Range(0, candidates.Count)];
			chosen.DespawnTileOnly();
			ExplosiveTile newExplosive = chosen.TurnToNewExplosive(matchThreeAssets.GetExplosiveData(explosiveTypes[i]));
			newExplosive.analytics_bombSource = AnalyticsConst.BombSource.BOOSTER;
			newExplosive.FireBombSpawnedEvent();
			candidates.Remove(chosen);
			spawned.Add(newExplosive);
		}
		return spawned;
	}

	public bool InitBoosterContain(BoosterType boosterType)
	{
		if(initBoosters == null)
		{
			return false;
		}
		for(int count = initBoosters.Count, i = 0; i < count; i++)
		{
			if(initBoosters[i].boosterType == boosterType)
			{
				return true;
			}
		}
		return false;
	}
}
