/*
 * One rewarded-ad definition: an ID, for which COINS and LIVES are defined as constants, the prize
 * type, a minimum and maximum reward, a cooldown, an unlock level and a watch limit. The defaults
 * give a reward of 100 to 200, an hour's cooldown, unlock at level 5 and one watch.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
[DataContract]
public class RewardedAdsRow
{
	[HideInInspector] public const string REWARD_ADS_ID_COINS = "COINS";
	[HideInInspector] public const string REWARD_ADS_ID_LIVES = "LIVES";
	[DataMember] public ObscuredString ID;
	[DataMember] public Fentaza.Dreamscapes.IAPPrizeType rewardType;
	[DataMember] public ObscuredInt rewardMin = 100;
	[DataMember] public ObscuredInt rewardMax = 200;
	[DataMember] public ObscuredInt cooldown = 3600; //In seconds
	[DataMember] public ObscuredInt unlockedAtLevel = 5;
	[DataMember] public ObscuredInt maxWatch = 1;

	public RewardedAdsRow()
	{
	}
}
