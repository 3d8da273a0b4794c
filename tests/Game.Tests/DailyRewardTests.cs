using System;
using System.IO;
using Fentaza.Dreamscapes;
using Host;
using UniRx;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>J29: the daily reward claimed through the backend (the CotcSdk stand-in's batch) once the login is done.</summary>
    public class DailyRewardTests
    {
        [Fact]
        public void TheDayRewardIsGrantedOnceADay()
        {
            Start.NewDataFolder();
            Engine.Reset();
            ProjectInstallers.Register();
            Engine.RegisterScene("Test-DailyReward", () => new GameObject("SceneContext").AddComponent<SceneContext>());
            Engine.Start("Test-DailyReward");
            Engine.Run(1f);

            DiContainer c = ProjectContext.Instance.Container;
            var state = c.Resolve<PlayerStateData>();
            var service = c.Resolve<DailyRewardService>();
            int claimed = 0;
            c.Resolve<Fentaza.Dreamscapes.GlobalSignal.ClaimDailyRewardSignal>().Listen(() => claimed++);
            c.Resolve<PlayerStateDataMutator>().SetLevel(c.Resolve<GameConfigGetter>().GameConfig_Misc_GetDailyRewardLevel().Value);
            int coins = state.coin.Value;

            bool done = false;
            service.ClaimDailyRewardStream().Subscribe(_ => done = true);
            Engine.Run(0.5f);
            Assert.True(done);
            Assert.Equal(0, c.Resolve<BookKeepingDailyRewardData>().dailyRewardResultData.Value.claimTarget);
            Assert.Equal(coins + 100, (int)state.coin.Value);
            Assert.Equal(1, claimed);

            // The same day again: the backend answers "nothing to claim" and nothing is granted.
            service.ClaimDailyRewardStream().Subscribe();
            Engine.Run(0.5f);
            Assert.Equal(-1, c.Resolve<BookKeepingDailyRewardData>().dailyRewardResultData.Value.claimTarget);
            Assert.Equal(coins + 100, (int)state.coin.Value);
            Assert.Equal(1, claimed);
        }
    }
}
