using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J31-J33: rewarded ads in the garden and at the loadout, the interstitial after a won level (the IronSource
    /// stand-in: an ad is available and completes).</summary>
    public class AdsTests
    {
        const string Menu = "UI/MainMenu/";

        [Fact]
        public void TheCoinWidgetsAdGrantsRandomCoinsAndTheWidgetGoesAway()
        {
            // A returning player at the ads widget's level (4).
            Start.Game(Prod.ENVIRONMENT, 4f, () => ES2.Save(4, "GameLevel"));

            Program.Run("click " + Menu + "WidgetWindow(Clone)/rewardWidgets/WidgetAds(Clone)/buttonWidgetAds");
            Assert.Equal(EnumState.WatchAds, Start.Scene<UIModel>().activeState.Name);
            Program.Run("click " + Menu + "WatchAdsWindow(Clone)/buttonOK");
            Engine.Run(2f);

            // The coins drawn when the video ends (80 to 120) are the ones granted and shown.
            int granted = int.Parse(Start.Text(Menu + "RewardWindow(Clone)/rewardElementParent/RewardElement(Clone)/textRewardAmount"));
            Assert.InRange(granted, 80, 120);
            Assert.Equal((1000 + granted).ToString(), Start.Text(Menu + "HeaderWindow(Clone)/labelCoin"));
            Assert.Equal(EnumState.MainMenu_Reward, Start.Scene<UIModel>().activeState.Name);
            // Watched once, the coin widget is not offered again.
            Assert.False(Start.Project<AdsMainMenuSystem>().CheckShowAds);
            Assert.Null(Engine.Find(Menu + "WidgetWindow(Clone)/rewardWidgets/WidgetAds(Clone)"));
        }

        [Fact]
        public void TheLoadoutsAdAddsItsMovesToTheNextLevelOnce()
        {
            // A returning player past the offer's minimum level (17).
            Start.Game(Prod.ENVIRONMENT, 4f, () => ES2.Save(50, "GameLevel"));
            const string loadout = Menu + "LoadoutWindow(Clone)/";
            Program.Run("click " + Menu + "FooterWindow(Clone)/playButton");
            Program.Run("click " + loadout + "buttonRewardedVideo");
            Program.Run("click " + Menu + "WatchAdsBoosterWindow(Clone)/buttonOK");
            Engine.Run(2f);
            Assert.True(Start.Project<BookKeepingPlayerData>().isUsingLoadoutAdsBonus.Value);

            // Back at the loadout the offer is used up; the level starts with 20 + 3 moves.
            Assert.Null(Engine.Find(loadout + "buttonRewardedVideo"));
            Program.Run("click " + loadout + "buttonPlay");
            Engine.Run(8f);
            Assert.Equal(23f, Start.Scene<GameRule>().currentProgress);
            Assert.False(Start.Project<BookKeepingPlayerData>().isUsingLoadoutAdsBonus.Value);
        }

        [Fact]
        public void AWonLevelShowsTheInterstitialAtItsIntervalThenTheGardenLoads()
        {
            // A player at the forced-ads level (12) plays it from the garden.
            Start.LevelFromGarden(12);
            var ads = Start.Project<AdsGameplaySystem>();
            int shown = 0;
            Start.Project<ForceAdsShowSignal>().Listen(() => shown++);
            // Each gameplay load counts, here left before a move (back to the garden) and played again; the interval is 5
            // (Global Settings/Ads.json).
            for (int load = 1; load < 5 && ads.playTimes < 5; load++)
            {
                Start.Click("CanvasGame/buttonQuit", 6f);
                Start.PlayFromGarden();
            }
            Assert.Equal(5, ads.playTimes);
            for (int turn = 0; turn < 25 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            // The moves left become bonus bombs, one by one.
            Engine.Run(60f);
            Assert.Equal(EnumState.MatchThree_Result, Start.Scene<UIModel>().activeState.Name);
            Assert.Equal(0, shown);

            Program.Run("click UI/MatchThree/ResultWindow(Clone)/buttonBackToEnvironment");
            Assert.Equal(1, shown);
            Assert.Equal(0, ads.playTimes);
            // The garden loads once the ad has closed.
            Engine.Run(6f);
            Assert.Equal(Prod.ENVIRONMENT, SceneManager.GetActiveScene().name);
        }
    }
}
