using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class GameEconomyConfig
{
    /// <summary>
    /// GameSettingManager replaces each row whole, so nothing is merged with earlier values.
    /// </summary>
    [DataMember]
    public GameplayRow GamePlayCurrencyConstant;

    [DataMember]
    public BoostersRow BoosterCurrencyConstant;

    [DataMember]
    public MiscRow MiscCurrencyConstant;

    [DataMember]
    public AdsRow AdsCurrencyConstant;

    /// <summary>
    /// Not in the four settings files: each starts with its rows' defaults (no rewarded-ad rows).
    /// </summary>
    [DataMember]
    public System.Collections.Generic.List<RewardedAdsRow> RewardedAdsCurrencyConstant = new System.Collections.Generic.List<RewardedAdsRow>();

    [DataMember]
    public RewardedAdsLoadoutRow RewardedAdsLoadoutCurrencyConstant = new RewardedAdsLoadoutRow();

    [DataMember]
    public RewardsRow RewardsCurrencyConstant = new RewardsRow();
}
