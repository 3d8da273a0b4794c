// 05's sugar rush coins: the bonus coin a blast of the rush drops flies to the HUD's coins collected
// (CanvasGame/bonusCoins, which counts it).
using UnityEngine;
using UnityEngine.StandIn;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        /// <summary>The HUD's coin collector: its pool of coins, the spawner they fly from to it and the count they add to.</summary>
        static void BonusCoins(CanvasGUIGame hud)
        {
            AnimatorControllers.Define("BonusCoin", new AnimatorState("Idle") { loop = true });
            var collector = Build.Child(hud.transform, "bonusCoins").gameObject;
            collector.AddComponent<DynamicPoolManager>();
            var spawner = collector.AddComponent<BonusCoinCollectSpawner>();
            spawner.collectPoint = collector.transform;
            spawner.bonusCollectCoinPrefab = Build.Prefab<BonusCoinCollectParticle>("BonusCoin",
                c => c.gameObject.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("BonusCoin"));
            collector.AddComponent<BonusCoinTextUpdater>();
        }
    }
}
