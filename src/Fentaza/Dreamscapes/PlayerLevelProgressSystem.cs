/*
 * Routes level reads and writes either to the main player state or to a periodic challenge's
 * progress. The stateId argument chooses between them: empty or null means the main state. The
 * overloads without a stateId pass an empty string.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
	public class PlayerLevelProgressSystem
	{
		[Inject] PlayerStateData playerStateData;
		[Inject] PlayerStateDataMutator playerStateDataMutator;
		[Inject] PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
		[Inject] PeriodicChallengeSignal.LevelChangedSignal levelChangedSignal;
        [Inject] PeriodicChallengeSystem periodicChallengeSystem;

		public ObscuredIntReactiveProperty GetLevel()
		{
			return GetLevel(string.Empty);
		}

		public ObscuredIntReactiveProperty GetLevel(string stateId)
		{
			if (string.IsNullOrEmpty(stateId))
				return playerStateData.level;

			// Goes through GetPeriodicChallengeData, which creates the entry at level 1 if the
			// player has none for this id.
			return playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(stateId).level;
		}

		public int GetLevelValue()
		{
			return GetLevelValue(string.Empty);
		}

		public int GetLevelValue(string stateId)
		{
			return GetLevel(stateId).Value;
		}

		public void SetLevel(int level)
		{
			SetLevel(string.Empty, level);
		}

		public void SetLevel(string stateId, int level)
		{
			if (string.IsNullOrEmpty(stateId))
			{
				playerStateDataMutator.SetLevel(level);
			} else
			{
				playerPeriodicChallengeDataMutator.SetLevel(stateId, level);
			}
		}

		public void AddLevel(int level)
		{
			AddLevel(string.Empty, level);
		}

		public void AddLevel(string stateId, int level)
		{
			if (string.IsNullOrEmpty(stateId))
			{
				playerStateDataMutator.AddLevel(level);
			} else
			{
				playerPeriodicChallengeDataMutator.AddLevel(stateId, level);
				// Only the challenge branch fires the level-changed signal; the main state's
				// AddLevel does not fire it here.
				levelChangedSignal.Fire(stateId);
			}
		}

		/// <summary>
		/// The main state never counts as maxed. For a challenge, the level must exceed MaxLevel:
		/// with MaxLevel 10, level 10 gives false and level 11 gives true.
		/// </summary>
		public bool IsLeveMax(string stateId)
		{
			if (string.IsNullOrEmpty(stateId))
				return false;

            int maxLevel = periodicChallengeSystem.periodicChallengeData[stateId].periodicChallengeData.MaxLevel;
			int level = GetLevelValue(stateId);

			return level > maxLevel;
		}
	}
}
