/*
 * Builds one LifeModel per rewarded-ad entry in the economy config and registers it with
 * LifeSystem under that entry's ID, so watch attempts are tracked like lives. Each model starts
 * from the try count and last-changed timestamp stored in player state, and its save callbacks
 * write back there. ReplenishAds walks the same ID list and asks LifeSystem to refill each.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class AdsLifeSystem
    {
        [Inject]
        private GameEconomyConfig gameEconomyConfig;

        [Inject]
        private GameConfigGetter gameConfigGetter;

        [Inject]
        private LifeSystem lifeSystem;

        [Inject]
        private PlayerStateDataMutator playerStateDataMutator;

        public void RegisterAdsLifeModel()
        {
            for (int i = 0, count = gameEconomyConfig.RewardedAdsCurrencyConstant.Count; i < count; i++)
            {
                var id = gameEconomyConfig.RewardedAdsCurrencyConstant[i].ID;
                var maxWatch = gameConfigGetter.GameConfig_RewardedAds_GetMaxWatch(id).Value;
                // Both properties are created inside the loop, so each model's callbacks capture
                // only their own pair.
                var tryCountProperty =
                    new ObscuredIntReactiveProperty(playerStateDataMutator.GetWatchRewardAdsTryCount(id));
                var lastChangedProperty =
                    new ObscuredDoubleReactiveProperty(playerStateDataMutator.GetWatchRewardAdsLastChanged(id));

                var lifeModel = new LifeModel(tryCountProperty, lastChangedProperty);
                // Config values are cast to int and truncated; with a max watch of 5 this passes 5
                // and 4 alongside the cooldown, 1 and 0.
                lifeModel.WithConstant((int) maxWatch,
                    (int) gameConfigGetter.GameConfig_RewardedAds_GetCooldown(id).Value, 1,
                    (int) maxWatch - 1, 0).WithSaveAction((_id, val) =>
                {
                    // Each callback stores through the mutator and then re-reads the stored value,
                    // keeping the reactive property equal to what was saved rather than to the
                    // argument.
                    playerStateDataMutator.SetWatchRewardAdsTryCount(_id, val);
                    tryCountProperty.Value = playerStateDataMutator.GetWatchRewardAdsTryCount(_id);
                }, (_id, useVal) =>
                {
                    playerStateDataMutator.AddWatchRewardAdsTryCount(_id, useVal);
                    tryCountProperty.Value = playerStateDataMutator.GetWatchRewardAdsTryCount(_id);
                }, (_id, timestamp) =>
                {
                    playerStateDataMutator.SetWatchRewardAdsLastChanged(_id, timestamp);
                    lastChangedProperty.Value = playerStateDataMutator.GetWatchRewardAdsLastChanged(_id);
                });

                lifeSystem.RegisterLifeModel(id, lifeModel);
            }
        }

        public void ReplenishAds()
        {
            for (int i = 0, count = gameEconomyConfig.RewardedAdsCurrencyConstant.Count; i < count; i++)
            {
                var id = gameEconomyConfig.RewardedAdsCurrencyConstant[i].ID;
                lifeSystem.ReplenishLife(id);
            }
        }
    }
}
