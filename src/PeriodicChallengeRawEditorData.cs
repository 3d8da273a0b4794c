/*
 * Serializable editor-side data for one periodic challenge. It holds a config with the challenge
 * id and its try-count settings, plus a list of per-level entries. Each level entry references a
 * level JSON asset, lists its completion rewards and marks whether it is a checkpoint. The
 * constructors fill defaults, so new objects are never missing their lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Fentaza.Dreamscapes;

[Serializable]
public class PeriodicChallengeConfigData
{
    public string periodicChallengeId;
    public int maxTryCountAmount;
    public int tryCountRegenAmount;
    public int tryCountRegenThreshold;
    public int tryCountRegenTime;
    public int tryCountCost;

    public PeriodicChallengeConfigData()
    {
        // Default id for a new config; the integer settings start at zero.
        periodicChallengeId = "PC-001";
    }
}

[Serializable]
public class PeriodicChallengeRawEditorData
{
    public bool levelHasSugarRush = false;
    public PeriodicChallengeConfigData configData;
    public List<RawLevelRewardData> rawRewardData;
    public PeriodicChallengeRawEditorData()
    {
        configData = new PeriodicChallengeConfigData();
        rawRewardData = new List<RawLevelRewardData>();
    }
}

[Serializable]
public class RawLevelRewardData
{
    public TextAsset levelJSON;
    public List<GenericReward> levelRewardData;//Level complete reward
    public bool isCheckpoint;
    /// <summary>
    /// Each new level entry starts with one 100-coin completion reward.
    /// </summary>
    public RawLevelRewardData()
    {
        levelRewardData = new List<GenericReward>();
        GenericReward reward = new GenericReward();
        reward.Amount = 100;
        reward.RewardType = IAPPrizeType.COIN;
        levelRewardData.Add(reward);
    }
}
