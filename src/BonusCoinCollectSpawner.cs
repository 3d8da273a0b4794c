/*
 * Spawns coins from a DynamicPoolManager on the same GameObject, starts each one flying toward
 * collectPoint, and keeps the live coins in a list. When a coin arrives, its value is raised
 * through onCoinCollectedEvent before the coin is despawned and dropped from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusCoinCollectSpawner : MonoBehaviour
{
    [HideInInspector]
    public List<BonusCoinCollectParticle> coinCollectParticleList;

    public Transform collectPoint;

    public GameObject bonusCollectCoinPrefab;

    private DynamicPoolManager dynamicPoolManagerCoin;

    public event Action<int> onCoinCollectedEvent;

    private void Awake()
    {
        coinCollectParticleList = new List<BonusCoinCollectParticle>();
        dynamicPoolManagerCoin = GetComponent<DynamicPoolManager>();
    }

    public void OnCoinCollected(BonusCoinCollectParticle coin)
    {
        if (onCoinCollectedEvent != null)
        {
            // The value is read before the despawn, while the coin still holds it.
            onCoinCollectedEvent(coin.coinValue);
        }

        dynamicPoolManagerCoin.DespawnObject(coin.GetComponent<DynamicPoolObject>());
        coinCollectParticleList.Remove(coin);
    }

    public void SpawnCoin(Transform spawnPosition, int coinValue)
    {
        var newCoinObject = dynamicPoolManagerCoin.SpawnObject(bonusCollectCoinPrefab, spawnPosition.position);
        var newCoin = newCoinObject.GetComponent<BonusCoinCollectParticle>();

        // Init comes first because the flight uses the spawner and collect point that it sets.
        newCoin.Init(this, collectPoint, coinValue);
        newCoin.StartCollectAnimation();

        coinCollectParticleList.Add(newCoin);
    }
}
