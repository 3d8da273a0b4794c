/*
 * Holds the ad settings read from a JSON settings file; each int starts at the default shown,
 * which stays when the JSON omits that key, while ID has no default.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class AdsRow
{
    [DataMember]
    public ObscuredString ID;

    [DataMember]
    public ObscuredInt interstitialAdsInterval = 5;

    [DataMember]
    public ObscuredInt coinPerVideoAds = 100;

    [DataMember]
    public ObscuredInt coinPerVideoAdsMin = 80;

    [DataMember]
    public ObscuredInt coinPerVideoAdsMax = 120;

    [DataMember]
    public ObscuredInt lifePerVideoAds = 1;

    [DataMember]
    public ObscuredInt lifeVideoAdsCooldown = 21600;

    [DataMember]
    public ObscuredInt coinVideoAdsWidgetLv = 4;

    [DataMember]
    public ObscuredInt lifeVideoAdsWidgetLv = 4;
}
