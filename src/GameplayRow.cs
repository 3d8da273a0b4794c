/*
 * Gameplay economy values read from the Gameplay JSON settings; omitted keys keep these
 * initializers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class GameplayRow
{
    [DataMember]
    public ObscuredString ID;

    [DataMember]
    public ObscuredInt baseCoinPerNormalLevel = 50;

    [DataMember]
    public ObscuredInt baseCoinPerHardLevel = 100;

    /// <summary>
    /// A fixed per-bomb rate, separate from the min/max pair below that GameConfigGetter draws from
    /// at random.
    /// </summary>
    [DataMember]
    public ObscuredInt sugarRushCoinPerBomb = 5;

    [DataMember]
    public ObscuredInt addTurnPerContinue = 5;

    [DataMember]
    public ObscuredInt continueCoin1 = 900;

    [DataMember]
    public ObscuredInt continueCoin2 = 1200;

    [DataMember]
    public ObscuredInt continueCoin3 = 1500;

    [DataMember]
    public ObscuredInt continueCoin4 = 1800;

    [DataMember]
    public ObscuredInt starPerNormalLevel = 1;

    [DataMember]
    public ObscuredInt starPerHardLevel = 1;

    [DataMember]
    public ObscuredInt maxPlayableLevelLimit = 50;

    /// <summary>
    /// Inclusive bounds for that random draw: with 1 and 2, each draw gives 1 or 2.
    /// </summary>
    [DataMember]
    public ObscuredInt sugarRushCoinPerBombMin = 1;

    [DataMember]
    public ObscuredInt sugarRushCoinPerBombMax = 2;
}
