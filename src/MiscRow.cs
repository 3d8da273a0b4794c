/*
 * Holds one row of tunable game numbers, such as life limits, coin amounts and the levels at which
 * screens are shown, each in a serialized field. Each field's default applies when an instance is
 * built through its constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

[Serializable]
[DataContract]
public class MiscRow
{
    /// <summary>
    /// ID has no initializer, unlike every other field.
    /// </summary>
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString ID;
    /// <summary>
    /// Assigning int literals to ObscuredInt relies on an implicit conversion from int. Read as
    /// seconds, 1800 is 30 minutes.
    /// </summary>
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lifeRefreshSeconds = 1800;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lifeMaximum = 5;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinForReplenishLife = 900;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinPerQuestWaitSeconds = 1;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinChangeDecor = 50;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinConnectFB = 1000;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt initialCoin = 1000;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rateUsStartLevel = 16;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rateUsRepeatLevel = 10;
    /// <summary>
    /// Four of these level thresholds share the default 12, while remoteIAPUILevel starts later at
    /// 28.
    /// </summary>
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt dailyRewardUILevel = 12;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt dailyDealUILevel = 12;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt announcementUILevel = 12;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt remoteIAPUILevel = 28;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt forcedAdsUILevel = 12;
    [DataMember]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt timeOutOperationDuration = 30;
}
