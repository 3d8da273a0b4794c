/*
 * Keeps the periodic challenges that have been added, keyed by challenge id, along with the
 * challenge marked as current and per-level milestone rewards. Initialize must run first, because
 * it creates the dictionary and the reactive properties that every other member uses. Adding a
 * challenge registers a life model with the LifeSystem under the same id. Claiming a reward checks
 * the challenge's level reward config against the saved claimed list, grants the reward, then
 * records the claim. Expiry checks remove a challenge's widget and publish each expired challenge
 * once through a reactive property.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;
using Zenject;

public class PeriodicChallengeSystem : IInitializable, IDisposable
{
    [Inject] RewardClaimerSystem rewardClaimer;
    [Inject] PlayerPeriodicChallengeDataContainer playerPeriodicChallengeDataContainer;
    [Inject] PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
    [Inject] PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject] LifeSystem lifeSystem;
    [Inject] GlobalSignal.CoinGetSignal coinGetSignal;
    [Inject] BookKeepingLoadData bookKeepingLoadData;
    [Inject] PeriodicChallengeSignal.PeriodicChallengeFinishedSignal periodicChallengeFinishedSignal;
    [Inject] BookKeepingAnalyticsData bookKeepingAnalyticsData;


    /// <summary>
    /// Keyed by configData.periodicChallengeId. Dictionary.Add throws on a duplicate id.
    /// </summary>
    public Dictionary<string, PeriodicChallengeActionData> periodicChallengeData;

    /// <summary>
    /// Null while no challenge is selected. Observers are notified when
    /// SetCurrentPeriodicChallengeData changes it.
    /// </summary>
    public UniRx.ReactiveProperty<PeriodicChallengeActionData> currentPeriodicChallengeData;

    /// <summary>
    /// HasWinPeriodicChallenge is true whenever this holds a non-null value.
    /// </summary>
    public UniRx.ReactiveProperty<PeriodicChallengeActionData> lastWinPeriodicChallengeData;


    /// <summary>
    /// Holds the expired challenges CheckPeriodicChallengeWidget has already handled, so that each
    /// expiry is reported only once.
    /// </summary>
    public List<PeriodicChallengeActionData> viewedExpiryPeriodicChallengeData;

    /// <summary>
    /// Holds the most recently detected expired challenge.
    /// </summary>
    public UniRx.ReactiveProperty<PeriodicChallengeActionData> expiryPeriodicChallengeData;

    public PeriodicChallengeActionData CurrentPeriodicChallengeData
    {
        get
        {
            return currentPeriodicChallengeData.Value;
        }
        set
        {
            currentPeriodicChallengeData.Value = value;
        }
    }

    public string CurrentChallengeID
    {
        get
        {
            if(CurrentPeriodicChallengeData != null)
            {
                return CurrentPeriodicChallengeData.periodicChallengeData.configData.periodicChallengeId;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public int CurrentMaxLevel {
        get
        {
            return CurrentPeriodicChallengeData != null ? CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel : 0;
        }
    }

    /// <summary>
    /// Counts the distinct checkpoint levels the player has reached, assuming the checkpoints are
    /// in ascending order. The last entry is never examined. For example, checkpoints [1, 5, 10,
    /// 15] with a level value of 7 go as follows: 1 is skipped because it equals the starting
    /// currentLevel, 5 gives index 1, and 10 stops the loop, so the result is 1. A level value of
    /// 20 gives 2.
    /// </summary>
    public int CurrentMilestoneIndex
    {
        get
        {
            if (CurrentPeriodicChallengeData != null)
            {
                int loopEnd = CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData.Count - 1;  //-1 because exclude last index
                int levelVal = playerLevelProgressSystem.GetLevelValue(CurrentChallengeID);
                int index = 0;
                // Starting at 1 means a checkpoint at level 1 is not counted, and a repeated
                // checkpoint level is counted only once.
                int currentLevel = 1;

                for (int i = 0; i < loopEnd; i++)
                {
                    int levelInRewardData = CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData[i].checkpointLevel;
                    if (levelVal >= levelInRewardData)
                    {
                        if (currentLevel != levelInRewardData)
                        {
                            index++;
                            currentLevel = levelInRewardData;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                return index;
            }
            else
            {
                return 0;
            }
        }
    }


    public bool HasWinPeriodicChallenge
    {
        get
        {
            return lastWinPeriodicChallengeData.Value != null ? true : false;
        }
    }



    /// <summary>
    /// The signal listener and the scene handler subscribed here are removed again in Dispose.
    /// </summary>
    public void Initialize()
    {
        currentPeriodicChallengeData = new UniRx.ReactiveProperty<PeriodicChallengeActionData>();
        lastWinPeriodicChallengeData = new UniRx.ReactiveProperty<PeriodicChallengeActionData>();
        viewedExpiryPeriodicChallengeData = new List<PeriodicChallengeActionData>();
        expiryPeriodicChallengeData = new UniRx.ReactiveProperty<PeriodicChallengeActionData>();

        periodicChallengeData = new Dictionary<string, PeriodicChallengeActionData>();
        periodicChallengeFinishedSignal.Listen(HandlePeriodicChallengeFinished);

        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void Dispose()
    {
        periodicChallengeFinishedSignal.Unlisten(HandlePeriodicChallengeFinished);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    /// <summary>
    /// When a challenge finishes, its widget is removed from the bookkeeping data.
    /// </summary>
    void HandlePeriodicChallengeFinished(string id)
    {
        bookKeepingLoadData.RemovePeriodicChallengeWidget(id) ;
       
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadMode)
    {
        if (scene.name.Equals("04-Environment"))
        {
        }
    }

    /// <summary>
    /// Seeds the life model with the saved life and last-changed time, and takes its limits and
    /// regeneration settings from the challenge config. The first save action forwards the id it
    /// receives. The other two always use this challenge's id.
    /// </summary>
    void RegisterLifeModel(PeriodicChallengeActionData pcad)
    {
        var challengeId = pcad.periodicChallengeData.configData.periodicChallengeId;
        var periodicChallengeData = playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(challengeId);
        var configData = pcad.periodicChallengeData;

        var life = new LifeModel(periodicChallengeData.life, periodicChallengeData.lifeLastChanged)
            .WithConstant(
                configData.configData.maxTryCountAmount,
                configData.configData.tryCountRegenTime,
                configData.configData.tryCountRegenAmount,
                configData.configData.tryCountRegenThreshold,
                configData.configData.tryCountCost)
            .WithSaveAction(
                (id, val) => playerPeriodicChallengeDataMutator.SetLife(id, val),
                (id, val) => playerPeriodicChallengeDataMutator.AddLife(challengeId, val),
                (id, val) => playerPeriodicChallengeDataMutator.SetLifeLastChanged(challengeId, val));

        // Registered under the challenge id, which is the same key that UnregisterCurrentLifeModel
        // removes.
        lifeSystem.RegisterLifeModel(challengeId, life);
    }

    /// <summary>
    /// Unregisters the life model of every stored challenge, not just the current one.
    /// </summary>
    public void UnregisterCurrentLifeModel()
    {
        if (periodicChallengeData.Count <= 0) return;

        foreach (var pcad in periodicChallengeData)
        {
            lifeSystem.UnregisterLifeModel(pcad.Value.periodicChallengeData.configData.periodicChallengeId);
        }
    }

    /// <summary>
    /// Builds and registers fresh life models from the saved data of every stored challenge.
    /// </summary>
    public void RegisterCurrentLifeModel()
    {
        if (periodicChallengeData.Count <= 0) return;

        foreach (var pcad in periodicChallengeData)
        {
            RegisterLifeModel(pcad.Value);
        }
    }

    /// <summary>
    /// For each stored challenge not yet reported whose date is no longer valid, removes its
    /// widget, remembers it and publishes it. If several expire in one call,
    /// expiryPeriodicChallengeData ends up holding the last one in enumeration order.
    /// </summary>
    public void CheckPeriodicChallengeWidget()
    {
        if (periodicChallengeData.Count > 0)
        {
            foreach (var item in periodicChallengeData)
            {
                if (viewedExpiryPeriodicChallengeData.Contains(item.Value) == false)
                {
                    if (item.Value.IsDateValid() == false)
                    {
                        bookKeepingLoadData.RemovePeriodicChallengeWidget(item.Key);
                        viewedExpiryPeriodicChallengeData.Add(item.Value);
                        expiryPeriodicChallengeData.Value = item.Value;
                    }
                }
            }
        }
    }

    public void AddPeriodicChallengeData(PeriodicChallengeActionData pcad)
    {
        // Add throws on a duplicate id before RegisterLifeModel runs, so a life model is never
        // registered twice under the same id.
        periodicChallengeData.Add(pcad.periodicChallengeData.configData.periodicChallengeId, pcad);
        RegisterLifeModel(pcad);
    }

    public void ResetLevelRewardData(string challengeId)
    {
        // Clearing the saved claimed list makes every level reward claimable again.
        playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(challengeId).claimRewardList.Clear();
    }

    public bool IsRewardLevelAlreadyClaimed(string challengeId,LevelData levelData)
    {
        if(levelData == null)
        {
            return false;
        }
        return playerPeriodicChallengeDataMutator.IsRewardClaimed(challengeId,levelData.LevelName);
    }

    /// <summary>
    /// Matches the level by name against levelID and uses the first match. An unknown challengeId
    /// throws KeyNotFoundException.
    /// </summary>
    public bool IsLevelHasReward(string challengeId,LevelData levelData)
    {
        var rewardData = periodicChallengeData[challengeId].periodicChallengeData.levelRewardData.Find(x => x.levelID.Equals(levelData.LevelName));
        if (rewardData != null)
        {
            return rewardData.HasReward;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when the level has an unclaimed reward with at least one item. Only the
    /// first coin entry fires the coin signal. The claim is recorded after granting the reward, so
    /// any later call for the same level returns false.
    /// </summary>
    public bool ClaimRewardLevel(string challengeId, LevelData levelData)
    {
        var reward = GetRewardDataFromLevel(challengeId, levelData);
        if (reward != null)
        {
            if (reward.Length > 0)
            {
                // Set before claiming, so that boosters granted by this reward are attributed to a
                // periodic milestone.
                bookKeepingAnalyticsData.boosterFrom = AnalyticsConst.BoosterFrom.PERIODIC_MILESTONE;
                List<IRewardData> convertedReward = new List<IRewardData>(reward);
                var coinIndex = convertedReward.Find(x => x.RewardType.Equals(IAPPrizeType.COIN));

                if (coinIndex != null)
                {
                    coinGetSignal.Fire(coinIndex.Amount, AnalyticsConst.CoinSource.COMPLETE_MILESTONE);

                }

                rewardClaimer.ClaimRewardList(convertedReward);
                playerPeriodicChallengeDataMutator.ClaimReward(challengeId,levelData.LevelName);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null when the level has no reward or has already been claimed. Otherwise returns the
    /// rewards of the first entry that matches the level name.
    /// </summary>
    public GenericReward[] GetRewardDataFromLevel(string challengeId, LevelData levelData)
    {
        if (IsLevelHasReward(challengeId, levelData) == false)
        {
            return null;
        }

        if(IsRewardLevelAlreadyClaimed(challengeId,levelData) == true)
        {
            return null;
        }
        return periodicChallengeData[challengeId].periodicChallengeData.levelRewardData.Find(x => x.levelID.Equals(levelData.LevelName)).rewards;
    }

    /// <summary>
    /// A null or empty id clears the current challenge. An id that is not stored throws
    /// KeyNotFoundException.
    /// </summary>
    public void SetCurrentPeriodicChallengeData(string id)
    {
        if (String.IsNullOrEmpty(id))
        {
            CurrentPeriodicChallengeData = null;
        }
        else
        {
            CurrentPeriodicChallengeData = periodicChallengeData[id];
        }
    }
}
