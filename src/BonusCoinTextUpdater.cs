/*
 * Links the bonus coin spawn signal to the coin spawner, and the coin-collected event to
 * bookkeeping. Each signal spawns one coin worth the configured coins per bomb. Each coin that
 * lands adds its value through TryToAddBonusBombGoldText.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class BonusCoinTextUpdater : MonoBehaviour
{
    [Inject]
    private GameConfigGetter gameConfigGetter;

    [Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    [Inject]
    private BonusCoinSpawnedSignal bonusCoinSpawnSignal;

    private BonusCoinCollectSpawner bonusCoinCollectSpawner;

    private void Awake()
    {
        // Awake runs before OnEnable, so the spawner is already set when the event is subscribed.
        bonusCoinCollectSpawner = GetComponent<BonusCoinCollectSpawner>();
    }

    private void OnEnable()
    {
        bonusCoinSpawnSignal.Listen(HandleOnBonusCoinSpawn);
        bonusCoinCollectSpawner.onCoinCollectedEvent += OnCoinUpdate;
    }

    private void OnDisable()
    {
        bonusCoinSpawnSignal.Unlisten(HandleOnBonusCoinSpawn);
        bonusCoinCollectSpawner.onCoinCollectedEvent -= OnCoinUpdate;
    }

    void HandleOnBonusCoinSpawn(Transform spawnPosition)
    {
        // The config value is cast to int, which drops any fraction: 2.7 becomes 2.
        bonusCoinCollectSpawner.SpawnCoin(spawnPosition, (int)gameConfigGetter.GameConfig_Gameplay_GetSugarRushCoinPerBomb().Value);
    }

    public void OnCoinUpdate(int coinValue)
    {
        bookKeepingMatchThreeData.TryToAddBonusBombGoldText(coinValue);
    }
}
