/*
 * Config for play-on rewarded ads: the reward data, an offer interval defaulting to 14400 seconds
 * (four hours), a goal requirement of 0.5, and an enable flag that is on by default. The
 * constructor creates the reward data, so it starts non-null.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

[Serializable]
[DataContract]
public class RewardedAdsPlayOnRow
{
	[DataMember] public Fentaza.Dreamscapes.PlayOnRewardData adsPlayOnRewardData;
	[DataMember] public ObscuredInt offerIntervalInSeconds = 14400;
	[DataMember] public float goalRequirementForPlayOnAds = 0.5f;
	[DataMember] public bool isPlayOnAdsEnabled = true;

	public RewardedAdsPlayOnRow()
	{
		adsPlayOnRewardData = new Fentaza.Dreamscapes.PlayOnRewardData();
	}
}
