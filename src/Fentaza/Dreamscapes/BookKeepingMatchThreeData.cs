using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// State of the match-three level being played: goals and their progress, coins collected,
    /// losses and play-ons, tutorial and flow flags. Reset and ReInitGoal start it over for a level.
    /// </summary>
    public class BookKeepingMatchThreeData
    {
        [Inject]
        private PlayerStateData playerStateData = null;

        public List<GoalProgress> goalProgresses;

        /// <summary>
        /// Coins earned in the level, and the coin count on screen, which catches up with it as
        /// bonus coins land.
        /// </summary>
        public IntReactiveProperty collectedCoin;
        public IntReactiveProperty collectedCoinText;
        public int coinBegin;
        public int sugarRushCalculatedCoin;
        public float bombRushBegin;

        /// <summary>
        /// The play-on offers in order: the first loss offers playOn[0].
        /// </summary>
        public PlayOnData[] playOn;
        public int loseCount;
        public int playOnCount;
        public bool forceLose;

        public bool Win;
        public bool onHammer;
        public bool playerAlreadyMove;
        public bool bombSpawnerStart;
        public bool despawnBombStarted;
        public bool endTurnTriggered;
        public int solutionComboCount;

        public bool tutorialEnd;
        public bool hasLevelTutorial;
        public bool hasUnseenEntityTutorial;
        public int unseenTutorialIndex;

        public int originLevel;
        public int originWinStreakCount;
        public int originWinStreakResetableCount;

        public BookKeepingMatchThreeData()
        {
            goalProgresses = new List<GoalProgress>();
            collectedCoin = new IntReactiveProperty(0);
            collectedCoinText = new IntReactiveProperty(0);
            playOn = new PlayOnData[0];
            unseenTutorialIndex = -1;
        }

        /// <summary>
        /// A play-on is offered while the losses do not outnumber the offers and the loss is not
        /// forced.
        /// </summary>
        public bool CanPlayOn
        {
            get { return !forceLose && loseCount <= playOn.Length; }
        }

        /// <summary>
        /// Clears everything of the last level; the coins the player has now become coinBegin. The
        /// tutorial flags are the level's GameplayTutorialManager's to set.
        /// </summary>
        public void Reset()
        {
            goalProgresses.Clear();
            collectedCoin.Value = 0;
            collectedCoinText.Value = 0;
            coinBegin = playerStateData.coin.Value;
            sugarRushCalculatedCoin = 0;
            bombRushBegin = 0f;
            loseCount = 0;
            playOnCount = 0;
            forceLose = false;
            Win = false;
            onHammer = false;
            playerAlreadyMove = false;
            bombSpawnerStart = false;
            despawnBombStarted = false;
            endTurnTriggered = false;
            solutionComboCount = 0;
            originLevel = 0;
            originWinStreakCount = 0;
            originWinStreakResetableCount = 0;
        }

        /// <summary>
        /// One progress per goal of the level.
        /// </summary>
        public void ReInitGoal(LevelData levelData)
        {
            goalProgresses = levelData.GetGoals().Select(goal => new GoalProgress(goal, new GoalObjectSignal())).ToList();
        }

        /// <summary>
        /// The goal objects still to collect, over all goals.
        /// </summary>
        public int GetGoalLeftCount()
        {
            return goalProgresses.Sum(x => Math.Max(0, x.Target - x.progress));
        }

        public List<GoalProgress> GetAllUncompletedGoals()
        {
            return goalProgresses.Where(x => !x.IsCompleted).ToList();
        }

        /// <summary>
        /// True when a goal not yet completed asks for this data.
        /// </summary>
        public bool GoalContainData(AbstractAssetData data)
        {
            return goalProgresses.Any(x => !x.IsCompleted && x.goal.dataTarget == data);
        }

        /// <summary>
        /// The goal that asks for this tile, or null.
        /// </summary>
        public Goal GetGoal(TileData tileData)
        {
            var goalProgress = goalProgresses.FirstOrDefault(x => x.goal.dataTarget == tileData);
            return goalProgress != null ? goalProgress.goal : null;
        }

        /// <summary>
        /// Adds landed bonus coins to the count on screen, never past the coins earned.
        /// </summary>
        public void TryToAddBonusBombGoldText(int coinValue)
        {
            collectedCoinText.Value = Math.Min(collectedCoin.Value, collectedCoinText.Value + coinValue);
        }
    }
}
