/*
 * Rewarded-ad loadout config held in obscured ints: moves added per ad, offer spacing by time and
 * by losses, and a minimum level. The defaults are 3 moves, 900 seconds, 3 losses and level 17.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
[DataContract]
public class RewardedAdsLoadoutRow
{
    [DataMember] public ObscuredInt moveAddedAmount = 3;
    [DataMember] public ObscuredInt offerIntervalInSeconds = 900;
    [DataMember] public ObscuredInt offerIntervalInLoseCount = 3;
    [DataMember] public ObscuredInt minimumLevelRequirement = 17;

    public RewardedAdsLoadoutRow()
    {
    }
}
