using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J38 the periodic challenge (and J04's level download): announced from the server stand-in, opened from
    /// the garden's widget, its levels downloaded, played from its own menu scene (06) in its event scene (07).</summary>
    public class PeriodicChallengeTests
    {
        const string Menu = "UI/PeriodicChallengeMenu/";

        static PlayerPeriodicChallengeData Progress => Start.Project<PlayerPeriodicChallengeDataMutator>().GetPeriodicChallengeData("PC-001");

        static bool Shown(string window) => Engine.Find(window).GetComponent<UIWindowBehaviour>().IsShown;

        /// <summary>A returning player's start through the splash (which loads the announcements) to the garden, then the
        /// challenge widget's window and its "Let's go": the levels are downloaded and the challenge's menu loads (restart:
        /// on the last start's save, the levels downloaded then; level, tries: the save holds the challenge at that level with
        /// those tries left).</summary>
        static void OpenChallengeMenu(bool restart = false, int level = 0, int tries = 0)
        {
            Start.Game(Prod.DISCLAIMER, 1f, restart ? (System.Action)null : () =>
            {
                ES2.Save(2, "GameLevel");
                var challenge = new PlayerPeriodicChallengeData("PC-001");
                challenge.level.Value = level;
                challenge.life.Value = tries;
                challenge.lifeLastChanged.Value = LifeSystem.GetUnixTimestampNow();
                if (level > 0) ES2.Save(new System.Collections.Generic.List<PlayerPeriodicChallengeData> { challenge }, PlayerPeriodicChallengeData.PERIODIC_CHALLENGE_KEY);
            }, newDataFolder: !restart);
            Program.Run("click Canvas/disclaimerWindow/okButton");
            Engine.Run(7f);
            Program.Run("click UI/Splash/MainMenuWindow(Clone)/playButton");
            Engine.Run(6f);
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));
            Assert.Equal(restart, Start.Project<LevelConfigManager>().LevelDataExists("PC-Level-1"));

            Program.Run("click UI/MainMenu/PeriodicChallengeWidgetWindow(Clone)/widgetPeriodicChallenge/buttonWidget");
            Engine.Run(1f);
            Assert.Equal("PC-001", Start.Project<PeriodicChallengeSystem>().CurrentChallengeID);
            // The served challenge ends with the next day: over a day left at any hour.
            Assert.InRange((Start.Project<PeriodicChallengeSystem>().CurrentPeriodicChallengeData.expiryDate.ToUniversalTime() - System.DateTime.UtcNow).TotalDays, 0, 2);
            Program.Run("click UI/MainMenu/PeriodicChallengeWindow(Clone)/buttonLetsGo");
            Engine.Run(6f);
            Assert.True(Start.IsLoaded(Prod.MAIN_MENU_EVENT));
            Assert.True(Start.Project<LevelConfigManager>().LevelDataExists("PC-Level-1"));
            Assert.True(Start.Project<LevelConfigManager>().LevelDataExists("PC-Level-2"));
        }

        [Fact]
        public void AnEventLevelIsPlayedInTheEventSceneAndItsWinAdvancesTheChallengeAndPaysItsReward()
        {
            OpenChallengeMenu();
            Assert.Equal("1", Start.Text(Menu + "FooterWindow(Clone)/labelLevel"));
            Program.Run("click " + Menu + "FooterWindow(Clone)/buttonLevel");
            Engine.Run(1f);
            Program.Run("click " + Menu + "LoadoutWindow(Clone)/buttonPlay");
            Engine.Run(6f);
            Assert.True(Start.IsLoaded(Prod.GAMEPLAY_EVENT));
            Assert.Equal("PC-Level-1", Start.Scene<LevelData>().LevelName);
            int coins = Start.Project<PlayerStateData>().coin.Value, lives = Start.Project<PlayerStateData>().life.Value;

            // The first move takes one of the challenge's tries, not a garden life.
            MatchThreeTests.Swipe();
            Assert.Equal(4, (int)Progress.life.Value);
            Assert.Equal(lives, (int)Start.Project<PlayerStateData>().life.Value);
            for (int turn = 0; turn < 25 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            Engine.Run(60f);
            Assert.Equal(GameState.ON_WIN, MatchThreeTests.State);
            // The next challenge level, the level's reward (100 coins) claimed once, the try used by the first move back.
            Assert.Equal(2, (int)Progress.level.Value);
            Assert.Contains("PC-Level-1", Progress.claimRewardList.ToStringList());
            Assert.True(Start.Project<PlayerStateData>().coin.Value >= coins + 100);
            Assert.Equal(5, (int)Progress.life.Value);

            Engine.Run(5f);
            Assert.False(Shown("UI/MatchThree/LoseEventWindow(Clone)"));
            Program.Run("click UI/MatchThree/ResultEventWindow(Clone)/buttonBackToEnvironment");
            Engine.Run(6f);
            Assert.True(Start.IsLoaded(Prod.MAIN_MENU_EVENT));
            Assert.Equal("2", Start.Text(Menu + "FooterWindow(Clone)/labelLevel"));

            // Restarted on that save, the menu opens at the level reached.
            OpenChallengeMenu(restart: true);
            Assert.Equal("2", Start.Text(Menu + "FooterWindow(Clone)/labelLevel"));
            Assert.Contains("PC-Level-1", Progress.claimRewardList.ToStringList());

            // Its second level (10 moves for 15 greens and 15 purples) is won as well.
            Start.Click(Menu + "FooterWindow(Clone)/buttonLevel", 1f);
            Start.Click(Menu + "LoadoutWindow(Clone)/buttonPlay", 6f);
            Assert.Equal("PC-Level-2", Start.Scene<LevelData>().LevelName);
            for (int turn = 0; turn < 10 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            Engine.Run(60f);
            Assert.Equal(GameState.ON_WIN, MatchThreeTests.State);
            Assert.Contains("PC-Level-2", Progress.claimRewardList.ToStringList());
        }

        [Fact]
        public void AnEventLevelGivenUpShowsTheLoseWindowWithTheRetryWhoseCloseGoesBackToTheChallengeMenu()
        {
            // Past the first level: the second's 10 moves spent on little for its goals.
            OpenChallengeMenu(level: 2, tries: 5);
            Start.Click(Menu + "FooterWindow(Clone)/buttonLevel", 1f);
            Start.Click(Menu + "LoadoutWindow(Clone)/buttonPlay", 6f);
            for (int turn = 0; turn < 10 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.SwipeOffTheGoals();
            Engine.Run(2f);
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);

            // Out of moves, giving up (back) asks first in the event's window: the tries the level started with, the last at stake.
            Program.Run("key Escape");
            const string confirm = "UI/MatchThree/ConfirmPlayOnEventWindow(Clone)";
            Assert.True(Shown(confirm));
            Assert.Equal(5, Engine.Find(confirm).GetComponentsInChildren<LifeBarLayoutElementViewController>().Count(f => f.lifeUIObject.activeSelf));
            Start.Click(confirm + "/buttonClose", 6f);
            Assert.False(Shown(confirm));

            // The lose window with the retry loadout; its own way back is open once its progress bar has moved.
            Assert.True(Shown("UI/MatchThree/LoseEventWindow(Clone)"));
            Assert.True(Engine.Find("UI/MatchThree/LoseEventWindow(Clone)/buttonBackToEnvironment").GetComponent<Button>().interactable);
            Assert.True(Shown("UI/MatchThree/LoadoutWindow(Clone)"));
            Start.Click("UI/MatchThree/LoadoutWindow(Clone)/buttonClose", 6f);
            Assert.True(Start.IsLoaded(Prod.MAIN_MENU_EVENT));
            Assert.Equal(4, (int)Progress.life.Value);
        }

        [Fact]
        public void AnEventLevelLostOnItsLastTryGoesBackToTheMenuWhoseTriesBoughtAreSavedAtOnce()
        {
            OpenChallengeMenu(level: 1, tries: 1);
            Start.Click(Menu + "FooterWindow(Clone)/buttonLevel", 1f);
            Start.Click(Menu + "LoadoutWindow(Clone)/buttonPlay", 6f);
            MatchThreeTests.Swipe();
            Start.Click("CanvasGame/buttonQuit", 1f);
            Start.Click("UI/MatchThree/QuitWindow(Clone)/buttonQuit", 6f);

            // No retry on 0 tries: back in the menu, which opens on its lives window; the tries bought are saved with their coins.
            Assert.True(Start.IsLoaded(Prod.MAIN_MENU_EVENT));
            Assert.True(Shown(Menu + "LivesWindow(Clone)"));
            int coins = Start.Project<PlayerStateData>().coin.Value;
            Start.Click(Menu + "LivesWindow(Clone)/buyButton", 1f);
            Assert.Equal(5, (int)Progress.life.Value);
            OpenChallengeMenu(restart: true);
            Assert.Equal(5, (int)Progress.life.Value);
            Assert.Equal(coins - 900, (int)Start.Project<PlayerStateData>().coin.Value);
        }

        [Fact]
        public void AChallengeThatEndsWhileItsMenuIsOpenSaysSoAndGoesBackToTheGarden()
        {
            OpenChallengeMenu();
            Start.Project<PeriodicChallengeSystem>().CurrentPeriodicChallengeData.expiryDate = System.DateTime.UtcNow;
            Engine.Run(1f);
            Assert.Equal("The challenge has ended.", Start.Text(Menu + "ModalWindow(Clone)/textMessage"));
            Program.Run("click " + Menu + "ModalWindow(Clone)/buttonYes");
            Engine.Run(6f);
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));
        }
    }
}
