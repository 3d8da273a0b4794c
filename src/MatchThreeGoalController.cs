/*
 * Keeps the goal progress entries in the book-keeping data in step with the board. A newly spawned
 * tile that matches a clear-tile goal raises that goal's target and fires a refresh. A despawned
 * goal object is handed to every entry to check. CheckWin reports whether all entries are
 * complete.
 */
using System;
using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class MatchThreeGoalController : IInitializable, IDisposable
{
	[Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject(Id = "GoalObjectDespawned")] GoalObjectSignal _goalObjectDespawnedSignal;
	[Inject] TileSpawnedSignal tileSpawnedSignal;
	[Inject] GoalRefreshSignal goalRefreshSignal;

	public void Initialize()
	{
		_goalObjectDespawnedSignal.Listen(CheckGoalObject);
		tileSpawnedSignal.Listen(HandleTileSpawnedSignal);
	}

	public void Dispose()
	{
		_goalObjectDespawnedSignal.Unlisten(CheckGoalObject);
		tileSpawnedSignal.Unlisten(HandleTileSpawnedSignal);
	}

	/// <summary>
	/// Returns true on the first pass through an empty goal list; otherwise it stops at the first
	/// incomplete goal.
	/// </summary>
	public bool CheckWin()
	{
		var isWin = true;
		var goalProgressesCount = bookKeepingMatchThreeData.goalProgresses.Count;
		for (var i = 0; i < goalProgressesCount; ++i)
		{
			if (!bookKeepingMatchThreeData.goalProgresses[i].IsCompleted)
			{
				isWin = false;
				break;
			}
		}

		return isWin;
	}

	private void HandleTileSpawnedSignal(Tile tile)
	{
		// Tiles without entity data are ignored.
		if (tile.entityBehaviourData != null && tile.entityBehaviourData.entityData != null)
		{
			var goalProgressesCount = bookKeepingMatchThreeData.goalProgresses.Count;
			for (int i = 0; i < goalProgressesCount; i++)
			{
				if (bookKeepingMatchThreeData.goalProgresses[i].goal.goalType == GoalType.CLEAR_TILE
				 && bookKeepingMatchThreeData.goalProgresses[i].IsGoalObjectEqual(tile.entityBehaviourData.entityData)
				)
				{
					// A spawned tile adds one to each matching clear-tile goal, so it can raise
					// several goals.
					bookKeepingMatchThreeData.goalProgresses[i].AddTarget(1);
					goalRefreshSignal.Fire(bookKeepingMatchThreeData.goalProgresses[i].goal.dataTarget);
				}
			}
		}
	}

	private void CheckGoalObject(IGoalObject goalObj)
	{
		var goalProgressesCount = bookKeepingMatchThreeData.goalProgresses.Count;
		for (int i = 0; i < goalProgressesCount; i++)
		{
			bookKeepingMatchThreeData.goalProgresses[i].CheckGoalObject(goalObj);
		}

	}
}
