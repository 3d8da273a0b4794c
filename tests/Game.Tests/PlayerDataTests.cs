using Fentaza.Dreamscapes;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class PlayerDataTests
    {
        const string Scene = "Test-PlayerData";

        /// <summary>Starts the game's ProjectContext as the start does: project installers, then a scene with a SceneContext.</summary>
        static DiContainer StartProject()
        {
            Engine.Reset();
            ProjectInstallers.Register();
            Engine.RegisterScene(Scene, () => new GameObject("SceneContext").AddComponent<SceneContext>());
            Engine.Start(Scene);
            Engine.Run(0.1f);
            return ProjectContext.Instance.Container;
        }

        [Fact]
        public void PlayerDataIsCreatedChangedByPlaySavedAndReadBackAfterRestart()
        {
            Start.NewDataFolder();
            DiContainer c = StartProject();
            var state = c.Resolve<PlayerStateData>();
            Assert.Equal(1, (int)state.level.Value);
            Assert.Equal(1000, (int)state.coin.Value);
            Assert.Equal(5, (int)state.life.Value);

            // A level won the way play does it: a life spent on the first move, coins, stars and a booster earned.
            c.Resolve<LifeSystem>().DecreaseLife(null, 1);
            var mutator = c.Resolve<PlayerStateDataMutator>();
            mutator.AddLevel(1);
            mutator.AddCoin(250, AnalyticsConst.CoinSource.COMPLETE_LEVEL);
            mutator.AddStar(2);
            c.Resolve<PlayerBoosterDataMutator>().AddBoosterAmount(BoosterType.RAINBOW, 3);
            c.Resolve<PlayerQuestDataMutator>().AddActiveQuest("A01-D01-01");
            c.Resolve<PlayerDataManager>().SavePlayerData();

            c = StartProject();
            state = c.Resolve<PlayerStateData>();
            Assert.Equal(2, (int)state.level.Value);
            Assert.Equal(1250, (int)state.coin.Value);
            Assert.Equal(4, (int)state.life.Value);
            Assert.Equal(2, (int)state.star.Value);
            Assert.Equal(3, c.Resolve<PlayerBoosterDataMutator>().GetBoosterAmount(BoosterType.RAINBOW));
            Assert.Equal(new[] { "A01-D01-01" }, c.Resolve<PlayerQuestData>().activeQuest.ToStringList());
        }

        [Fact]
        public void LostLivesComeBackOnePerRefreshTimeSinceTheLastChange()
        {
            Start.NewDataFolder();
            DiContainer c = StartProject();
            var state = c.Resolve<PlayerStateData>();
            var mutator = c.Resolve<PlayerStateDataMutator>();
            var lives = c.Resolve<LifeSystem>();
            // 1 life left, last changed 2.5 refresh times (1800 s each) ago: two lives come back, the third is 900 s away.
            mutator.SetLife(1);
            double changed = LifeSystem.GetUnixTimestampNow() - 4500;
            mutator.SetLifeLastChanged(changed);
            lives.CheckLifeCountdown();
            Assert.Equal(3, (int)state.life.Value);
            Assert.True(lives.IsCountDown());
            Assert.Equal(changed + 2 * 1800, (double)state.lifeLastChanged.Value);
            // 900 s to the next life, then 1800 s more (the clock has only moved on since: a minute of slack).
            Assert.InRange(lives.TimeUntilLifeFull, 900 + 1800 - 60, 900 + 1800);

            // Long enough to fill up: stops at the maximum and the countdown ends.
            mutator.SetLifeLastChanged(LifeSystem.GetUnixTimestampNow() - 100000);
            lives.CheckLifeCountdown();
            Assert.Equal(5, (int)state.life.Value);
            Assert.False(lives.IsCountDown());
        }

        /// <summary>J06: on the tester path the save indicator shows the save of the returning player's garden load, then
        /// hides 3 s after it finished.</summary>
        [Fact]
        public void TheSaveOnTheGardensLoadShowsTheSaveIndicatorThenItGoesOff()
        {
            Start.Game(SOLLERIOConstants.Scenes.Developments.APP_SETUP, 0.5f, () => ES2.Save(4, "GameLevel"));
            Start.Click("Canvas/uiSelectAppEnv/buttonDevelopment", 1f);
            Start.Click("Canvas/disclaimerWindow/okButton", 6f);
            Start.Click("UI/Splash/MainMenuWindow(Clone)/playButton", 3f);

            const string indicator = "ProjectContext/CanvasSaveIndicator(Clone)";
            Assert.True(Engine.Find(indicator).GetComponent<Canvas>().enabled);
            Assert.Equal("FINISH SAVE PlayerData", Start.Text(indicator + "/textIndicator"));
            Engine.Run(4f);
            Assert.False(Engine.Find(indicator).GetComponent<Canvas>().enabled);
        }
    }
}
