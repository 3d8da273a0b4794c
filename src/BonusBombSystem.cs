/*
 * Runs the end-of-level bonus phase, one step per ExecuteSystem call. While the board still has a
 * solution, a step only counts combos. Otherwise it first detonates any explosives left on the
 * board, one at a time with pulling paused. After that, if progress remains, it promotes random
 * tiles into bonus bombs, and when no bombs are due it wins after a delay. despawningBomb blocks
 * new steps while detonation runs, bookkeeping's bombSpawnerStart marks that the phase has begun,
 * and chosenPromotedTile stops a tile from being promoted twice in one pass. All coroutines run on
 * the CoroutineManager, and their handles are kept so StopCoroutineBonusBomb can halt them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes;

public class BonusBombSystem : BaseSystem
{
	[Inject]
	private MatchThreeBoard grids;
	[Inject]
	private MatchThreeSetting _matchThreeSetting;
	[Inject]
	private MatchThreeRunningSystem _matchThreeRunningSystem;
	[Inject]
	private BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject]
	private GameRule _gameRule;
	[Inject]
	private GameController _gameController;
	[Inject]
	private SolutionCheckerSystem _solutionCheckerSystem;
	[Inject]
	private CoroutineManager _coroutineManager;
	[Inject]
	private DiContainer _container;
	/// <summary>
	/// Resolved from the container on every access; the setter discards its value.
	/// </summary>
	private BonusBombSpawner _bonusBombSpawner { get { return _container.Resolve<BonusBombSpawner>(); } set { } }
	private List<Tile> chosenPromotedTile;
	private int expectedExplosiveCount;
	private bool despawningBomb;
	private float delayWinSeconds = 1.5f;
	/// <summary>
	/// Handles kept for StopCoroutineBonusBomb. The level handle is overwritten by each of the two
	/// spawn passes.
	/// </summary>
	private Coroutine coroutineBonusBomb, coroutineBonusBombLevel, coroutineDespawnExplosive;
	public BonusBombSystem()
	{
		chosenPromotedTile = new List<Tile>();
	}
	protected override void ExecuteSystem()
	{
		if(_solutionCheckerSystem.CheckSolution(null, null, false))
		{
			_matchThreeRunningSystem.solutionComboCount++;
		}
		else
		{
			if(despawningBomb)
			{
				return;
			}

			if(DespawnExplosive())
			{
				_matchThreeRunningSystem.solutionComboCount = 0;
			}
			else
			{
				// Acts only when the turn has not ended or the phase has not begun; otherwise the
				// step does nothing. expectedExplosiveCount was refreshed after the last spawn, so
				// a value of zero here leads to the delayed win.
				if(!_matchThreeRunningSystem.turnEnd || !bookKeepingMatchThreeData.bombSpawnerStart)
				{
					_matchThreeRunningSystem.solutionComboCount = 0;
					_matchThreeRunningSystem.turnEnd = true;
					if(!bookKeepingMatchThreeData.bombSpawnerStart || expectedExplosiveCount > 0)
					{
						coroutineBonusBomb = _coroutineManager.StartCoroutine(SpawningBonusBomb());
					}
					else
					{
						_coroutineManager.StartDelayCoroutine(OnWin, delayWinSeconds);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops the sugar rush where it stands (skipped): no more bombs are set off or spawned, and a
	/// board held still for the bombs pulls again.
	/// </summary>
	public void StopCoroutineBonusBomb()
	{
		// Handles for coroutines that never started are null and are skipped.
		foreach(Coroutine coroutine in new[] { coroutineBonusBomb, coroutineBonusBombLevel, coroutineDespawnExplosive })
		{
			if(coroutine != null)
			{
				_coroutineManager.StopCoroutine(coroutine);
			}
		}
		// The detonation coroutine turned pulling off and would have turned it back on at its end.
		// When that coroutine is stopped early, pulling has to be restored here.
		if(despawningBomb)
		{
			this.grids.SetGridEnablePull(true);
			despawningBomb = false;
		}
	}

	private void OnWin()
	{
		// The rush played out: the count on screen shows every coin the level pays, as a skip does.
		bookKeepingMatchThreeData.collectedCoinText.Value = bookKeepingMatchThreeData.collectedCoin.Value;
		_gameController.ChangeGameState(GameState.ON_WIN);
	}

	/// <summary>
	/// Returns at the first undecorated explosive tile; the coroutine it starts detonates all of
	/// them.
	/// </summary>
	public bool DespawnExplosive()
	{
		var grids = this.grids.Count;
		var gridItrCount = 0;
		for(int c = 0; c < grids; c++)
		{
			List<GridTile> tempGrids = this.grids[c];
			gridItrCount = tempGrids.Count;
			for(int row = 0; row < gridItrCount; row++)
			{
				if(tempGrids[row].HasTile() && tempGrids[row].tile.IsExplosive && !tempGrids[row].HasTileDecoration())
				{
					despawningBomb = true;
					coroutineDespawnExplosive = _coroutineManager.StartCoroutine(Coroutine_DespawnExplosive());
					return true;
				}
			}
		}
		return false;
	}

	private IEnumerator Coroutine_DespawnExplosive()
	{
		// A single WaitForSeconds is reused between detonations.
		WaitForSeconds waitDelayExplode = new WaitForSeconds(_matchThreeSetting.sugarRushExplodeDelay);
		this.grids.SetGridEnablePull(false);
		var grids = this.grids.Count;
		var gridItrCount = 0;
		for(int c = 0; c < grids; c++)
		{
			List<GridTile> tempGrids = this.grids[c];
			gridItrCount = tempGrids.Count;
			for(int row = 0; row < gridItrCount; row++)
			{
				// The scan is live, so a tile removed by an earlier blast fails HasTile when its
				// cell is reached.
				if(tempGrids[row].HasTile() && tempGrids[row].tile.IsExplosive && !tempGrids[row].HasTileDecoration())
				{
					// Bombs the player still had when the first detonation pass began are tagged
					// as kept for analytics. The flag is set at the end, so later passes leave the
					// sources alone.
					if(!bookKeepingMatchThreeData.despawnBombStarted)
					{
						((ExplosiveTile)tempGrids[row].tile).analytics_bombSource = AnalyticsConst.BombSource.PLAYER_KEEP;
					}
					tempGrids[row].tile.Despawn(null, true, false, true, NeighbourDirection.SELF);
					yield return waitDelayExplode;
				}
			}
		}
		// Waits one frame at a time until no explosion radius is active, and only then lets the
		// board pull again.
		while(ExplosionRadius.expRadiuses.Count > 0)
		{
			yield return null;
		}
		this.grids.SetGridEnablePull(true);
		despawningBomb = false;
		bookKeepingMatchThreeData.despawnBombStarted = true;
		yield return null;
	}

	/// <summary>
	/// Candidates are non-explosive, undecorated tiles that have not been promoted yet.
	/// </summary>
	public List<Tile> GetTileCandidateForBonusBomb()
	{
		var grids = this.grids.Count;
		var gridItrCount = 0;
		var tempList = new List<Tile>();
		for(int c = 0; c < grids; c++)
		{
			List<GridTile> tempGrids = this.grids[c];
			gridItrCount = tempGrids.Count;
			for(int row = 0; row < gridItrCount; row++)
			{
				if(tempGrids[row].HasTile() && !tempGrids[row].tile.IsExplosive && !tempGrids[row].HasTileDecoration() && !chosenPromotedTile.Contains(tempGrids[row].tile))
				{
					tempList.Add(tempGrids[row].tile);
				}
			}
		}
		return tempList;
	}

	private IEnumerator SpawningBonusBomb()
	{
		// Only the first pass records the starting progress and time.
		if(!bookKeepingMatchThreeData.bombSpawnerStart)
		{
			_gameRule.lastProgress = _gameRule.currentProgress;
			bookKeepingMatchThreeData.bombRushBegin = Time.time;
			bookKeepingMatchThreeData.bombSpawnerStart = true;
		}

		expectedExplosiveCount = _gameRule.GetExplosiveBonus();

		_gameController.ChangeGameState(GameState.ON_EXTRA_BOMB);

		chosenPromotedTile = new List<Tile>();

		List<Tile> tileCandidates = this.GetTileCandidateForBonusBomb();
		if(this.expectedExplosiveCount > 0 && tileCandidates.Count > 0)
		{
			// Example: a level-two share of 0.3 with 7 bombs due gives Floor(2.1) = 2 level-two
			// bombs and 5 level-zero bombs. Yielding the started coroutine waits for it to finish,
			// and the second pass reuses the candidate list that the first pass shrank.
			int bomb2Count = (int)Mathf.Floor(_matchThreeSetting.bonusExplosionLevelTwoPercentage * this.expectedExplosiveCount);
			yield return coroutineBonusBombLevel = _coroutineManager.StartCoroutine(SpawningBonusBombWithLevel(tileCandidates, 2, bomb2Count));
			if(tileCandidates.Count > 0)
			{
				int bomb1Count = this.expectedExplosiveCount - bomb2Count;
				yield return coroutineBonusBombLevel = _coroutineManager.StartCoroutine(SpawningBonusBombWithLevel(tileCandidates, 0, bomb1Count));
			}
			expectedExplosiveCount = _gameRule.GetExplosiveBonus();
			chosenPromotedTile.Clear();
		}
		else
		{
			// With no bombs due or no tile to promote, the phase ends here.
			_matchThreeRunningSystem.turnEnd = false;
			_gameController.ChangeGameState(GameState.ON_FINISHING);
		}
	}

	/// <summary>
	/// Promotes up to bombCount random candidates and waits spawnBonusExplosionDelay after every
	/// attempt. Each promotion spends progress and removes the tile from the candidates, and the
	/// loop stops early when the candidates run out. A null candidate is logged and the pick is
	/// retried.
	/// </summary>
	private IEnumerator SpawningBonusBombWithLevel(List<Tile> tileCandidates, int level, int bombCount)
	{
		WaitForSeconds waitSpawnTime = new WaitForSeconds(_matchThreeSetting.spawnBonusExplosionDelay);
		Tile chosenTile = null;
		int i = 0;
		while(i < bombCount)
		{
			chosenTile = tileCandidates[Random.Range(0, tileCandidates.Count)];
			if(chosenTile == null)
			{
				Debug.Log("Searching for bombs lvl " + (level+1));
			}
			else if(!chosenPromotedTile.Contains(chosenTile))
			{
				_bonusBombSpawner.SpawnBonusBombParticle(level, chosenTile);
				chosenPromotedTile.Add(chosenTile);
				_gameRule.DecreaseProgressForBonusExplosive();
				i++;

				tileCandidates.Remove(chosenTile);
				if(tileCandidates.Count == 0)
				{
					break;
				}
			}
			yield return waitSpawnTime;
		}
	}
}
