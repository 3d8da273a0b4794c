/*
 * Serializable pairing of an explosive type with a coin amount, which defaults to 1 unless the
 * two-argument constructor sets it.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

[Serializable]
public class BonusBombCoinData
{
    public ExplosiveType explosiveType;

    public int coin = 1;

    public BonusBombCoinData()
    {
    }

    public BonusBombCoinData(ExplosiveType explosiveType, int coin)
    {
        this.explosiveType = explosiveType;
        this.coin = coin;
    }
}
