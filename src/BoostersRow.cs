/*
 * Booster prices and amount from the Boosters JSON settings; omitted keys keep these initializers,
 * and GameConfigGetter wraps each int in its own getter.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Runtime.Serialization;

[Serializable]
[DataContract]
public class BoostersRow
{
    [DataMember]
    public ObscuredString ID;

    [DataMember]
    public ObscuredInt shovelCoinCost = 900;

    [DataMember]
    public ObscuredInt boosterAmountPerPurchase = 3;

    [DataMember]
    public ObscuredInt booster1CoinCost = 1300;

    [DataMember]
    public ObscuredInt booster2CoinCost = 1500;

    [DataMember]
    public ObscuredInt booster3CoinCost = 1900;
}
