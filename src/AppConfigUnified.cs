/*
 * Serializable shape of the whole app configuration. One AppConfigUnified holds each settings row,
 * the rewarded-ad and multiplier lists, the level manifest list, the store links and the version
 * that GetNewerAppConfig compares, and Newtonsoft maps its public fields to JSON keys by field
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AppConfigUnified
{
	public ConfigVersionContainer					ver;
	public string									appBundleId;
	public AppStoreURL								appStoreURL;
	public AdsRow									ads;
	public List<RewardedAdsRow>						rewardedAds;
	public RewardedAdsPlayOnRow						rewardsAdsPlayOn;
	public RewardedAdsLoadoutRow					rewardsAdsLoadout;
	public AnalyticsRow								analytics;
	public BoostersRow								boosters;
	public GameplayRow								gameplay;
	public MiscRow									misc;
	public RewardsRow								rewards;
	public List<MultiplierData>						multiplier;
	public List<LevelDataManifestModel>				levels;
	public IAPRow									iap;
	public Fentaza.Dreamscapes.PlayOnConfigData	playOnConfigData;
}

[Serializable]
public class AppStoreURL
{
	[TextArea(3, 10)] public string android;
	[TextArea(3, 10)] public string iOS;
}
