/*
 * Reads and changes per-challenge player progress held in the injected container, creating an
 * entry on first access. Every accessor goes through GetPeriodicChallengeData, which finds the
 * entry by challenge id. If none exists, it adds one with level 1 and life set to the challenge's
 * configured try count, so even read-only calls such as IsRewardClaimed can grow the list.
 * Configuration comes from periodicChallengeSystem.periodicChallengeData, indexed directly by id,
 * and from the game config for the default life cap. Life writes are clamped to MaxLife; level
 * writes are not.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
  public class PlayerPeriodicChallengeDataMutator
  {
    [Inject] GameConfigGetter gameConfigGetter;
    [Inject] PeriodicChallengeSystem periodicChallengeSystem;
    [Inject] PlayerPeriodicChallengeDataContainer playerPeriodicChallengeDataContainer;

    /// <summary>
    /// Uses the current level minus one as an index into levelRewardData, so the level must lie
    /// between 1 and the number of reward entries. Example: level 4 reads levelRewardData[3]; if
    /// its checkpointLevel is 3, the level drops to 3.
    /// </summary>
    public void ResetProgress(string id)
    {
      var data = GetPeriodicChallengeData(id);

      var pcContainer = periodicChallengeSystem.periodicChallengeData[id];
      var periodicChallengeData = pcContainer.periodicChallengeData;

      // Get checkpoint level of current level in config data
      data.level.Value = periodicChallengeData.levelRewardData[data.level.Value-1].checkpointLevel; // reset progress to current checkpoint
    }

    public void SetFromData(List<PlayerPeriodicChallengeData> pcd)
    {
      // Replaces the list reference itself, so the container then shares the caller's list rather
      // than holding its own.
      playerPeriodicChallengeDataContainer.playerPeriodicChallengeDataList = pcd;
    }

    // Checker if periodic challenge data container has playerPeriodicChallengeData, if not add and return that added data
    public PlayerPeriodicChallengeData GetPeriodicChallengeData(string id)
    {
      var playerPeriodicChallengeDataList = playerPeriodicChallengeDataContainer.playerPeriodicChallengeDataList;

      // The first entry whose challengeID value equals id is used; the result is null when none
      // matches.
      var playerPeriodicChallengeData = playerPeriodicChallengeDataList.Find(x => x.challengeID.Value.Equals(id));

      // Indexed directly, before the existence check, so id must exist in the challenge
      // configuration even when player data for it already exists.
      PeriodicChallengeActionData pcContainer = periodicChallengeSystem.periodicChallengeData[id];

      // does not exist, create
      PeriodicChallengeData periodicChallengeData = pcContainer.periodicChallengeData;
      if (playerPeriodicChallengeData == null)
      {
        int tryCount = periodicChallengeData.configData.maxTryCountAmount;

        playerPeriodicChallengeData = new PlayerPeriodicChallengeData(id);

        playerPeriodicChallengeData.level.Value = 1;
        playerPeriodicChallengeData.life.Value = tryCount;

        playerPeriodicChallengeDataContainer.playerPeriodicChallengeDataList.Add(playerPeriodicChallengeData);
      }

      return playerPeriodicChallengeData;
    }

    /// <summary>
    /// An empty id, or one missing from the configuration, falls back to the game-wide life maximum
    /// truncated to int. A known challenge uses its own maxTryCountAmount instead.
    /// </summary>
    public int MaxLife(string id)
    {
      // get default from game config
      int max = (int)gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value;

      if (string.IsNullOrEmpty(id))
      {
        return max;
      }

      PeriodicChallengeData periodicChallengeData;
      if (periodicChallengeSystem.periodicChallengeData.ContainsKey(id))
      {
        periodicChallengeData = periodicChallengeSystem.periodicChallengeData[id].periodicChallengeData;
        return periodicChallengeData.configData.maxTryCountAmount; // return try count per periodic challenge config
      }else{
        return max;
      }
    }

    public void SetLevel(string id, int val)
    {
      var data = GetPeriodicChallengeData(id);
      data.level.Value = val;
    }

    public void AddLevel(string id, int val)
    {
      var data = GetPeriodicChallengeData(id);
      // No upper bound is applied here; IsLeveMax in PlayerLevelProgressSystem compares the level
      // against MaxLevel.
      data.level.Value += val;
    }

    // periodicChallenge life
    public void SetLife(string id, int val)
    {
      var data = GetPeriodicChallengeData(id);

      data.life.Value = val;

      // periodicChallege life can never exceed max
      if (data.life.Value > MaxLife(id)) {
        data.life.Value = MaxLife(id);
      }
    }

    public void AddLife(string id, int val)
    {
      var data = GetPeriodicChallengeData(id);

      // Example: with MaxLife 5, adding 3 to a life of 4 gives 7, which is then clamped to 5. Only
      // the upper bound is enforced.
      data.life.Value += val;     

      // periodicChallege life can never exceed max
      if (data.life.Value > MaxLife(id)) {
        data.life.Value = MaxLife(id);
      }
    }

    public void SetLifeLastChanged(string id, double val)
    {
      var data = GetPeriodicChallengeData(id);

      data.lifeLastChanged.Value = val;
    }

    /// <summary>
    /// Stores the given collection itself, so changes made through either reference are shared. A
    /// null argument yields a new empty collection.
    /// </summary>
    public void SetClaimRewardData(string id, ObscuredStringReactiveCollection val)
    {
      var data = GetPeriodicChallengeData(id);
      if (val != null)
      {
        data.claimRewardList = val;
      }
      else
        // Initialize if not existing in PlayerData 
        data.claimRewardList = new ObscuredStringReactiveCollection(new List<string>());
    }

    /// <summary>
    /// Wraps the list in a new collection. A null argument again gives an empty one.
    /// </summary>
    public void SetClaimRewardData(string id, List<string> val)
    {
      var data = GetPeriodicChallengeData(id);
      if (val != null)
      {
        data.claimRewardList = new ObscuredStringReactiveCollection(val);
      }
      else
        // Initialize if not existing in PlayerData 
        data.claimRewardList = new ObscuredStringReactiveCollection(new List<string>());
    }

    public void ClaimReward(string id, string val)
    {
      var data = GetPeriodicChallengeData(id);
      // Adds val only once; repeated claims of the same key leave the list unchanged.
      if (!data.claimRewardList.Contains(val))
        data.claimRewardList.Add(val);
    }

    /// <summary>
    /// Like the other accessors, this creates the challenge entry if it is missing before checking
    /// the list.
    /// </summary>
    public bool IsRewardClaimed(string id, string key)
    {
      var data = GetPeriodicChallengeData(id);
      return data.claimRewardList.Contains(key);
    }
  }
}
