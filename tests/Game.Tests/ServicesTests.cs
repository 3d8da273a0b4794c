using System;
using System.Collections.Generic;
using System.Linq;
using Dreamscapes.Dialogue;
using Fentaza.Auth;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Host;
using UniRx;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J07, J41-J43, J45, J47: the services from the start's scenes (the splash, the garden's settings window,
    /// the match-three settings panel).</summary>
    public class ServicesTests
    {
        /// <summary>
        /// Header and Settings end with a slash, so child names are appended to them directly.
        /// </summary>
        const string Splash = "UI/Splash/", Header = "UI/MainMenu/HeaderWindow(Clone)/", Settings = "UI/Settings/SettingsWindow(Clone)/";

        /// <summary>A returning player (level 2) in the garden's free roam, the settings window open.</summary>
        static void OpenSettings(Action afterReset = null)
        {
            // The level-2 save is written before the garden loads; the 5 seconds let the garden
            // settle before its header button is tapped.
            Start.Game(Prod.ENVIRONMENT, 5f, () => { ES2.Save(2, "GameLevel"); afterReset?.Invoke(); });
            Start.Click(Header + "buttonSettings", 0.5f);
        }

        [Fact]
        public void FacebookLinkAtTheSplashSavesToTheCloudAndAnotherDevicesProgressLoadsTheCloudsOnConflict()
        {
            // The first start links Facebook at the splash, so the cloud holds this account's
            // level-1 progress.
            Start.Game(Prod.SPLASH, 8f);
            Start.Click(Splash + "MainMenuWindow(Clone)/facebookButton", 3f);
            Assert.True(TTAuth.Instance.IsFacebookLoggedIn);
            Assert.Equal("Connected to Facebook!", Start.Text(Splash + "RewardWindow(Clone)/textTitle"));
            Assert.False(UnityEngine.Object.FindObjectOfType<SplashMainMenuViewController>().facebookButton.gameObject.activeSelf);

            // The account's progress on another device: level 7, begun long before the cloud's.
            Start.Game(Prod.SPLASH, 10f, () =>
            {
                ES2.Save(7, "GameLevel");
                ES2.Save("2020-01-02 10:00:00 GMT+00:00", "DataLastUpdateTime");
            }, newDataFolder: false);
            Assert.Equal("Level 7", Start.Text(Splash + "CloudSaveWindow(Clone)/textLocalLevel"));
            Assert.Equal("Level 1", Start.Text(Splash + "CloudSaveWindow(Clone)/textCloudLevel"));
            Start.Click(Splash + "CloudSaveWindow(Clone)/buttonLoadCloud", 0.5f);
            // Choosing the cloud replaces both the in-memory level and the saved GameLevel with
            // the cloud's level 1, not the local 7.
            Assert.Equal(1, (int)Start.Project<PlayerStateData>().level.Value);
            Assert.Equal(1, ES2.Load<int>("GameLevel"));
            Assert.False(Engine.Find(Splash + "CloudSaveWindow(Clone)").GetComponent<Canvas>().enabled);
        }

        [Fact]
        public void FacebookLogoutInTheSettingsSignsInAnewAndMigratesTheAccountsCloudData()
        {
            OpenSettings();
            Start.Click(Settings + "buttonFacebook", 3f);
            // Kept so the test can check that logging out changes the primary user and that the
            // migration remembers this id.
            string facebookGamer = TTAuth.Instance.PrimaryUserId;
            Assert.True(TTAuth.Instance.IsFacebookLoggedIn);
            Assert.Equal("Log out of Facebook", Start.Text(Settings + "textFacebook"));

            // The first link's reward window took the settings' place: open them again, log out and confirm.
            Start.Click(Header + "buttonSettings", 0.5f);
            Start.Click(Settings + "buttonFacebook", 0.5f);
            Start.Click("UI/MainMenu/ModalWindow(Clone)/buttonYes", 3f);
            Assert.False(TTAuth.Instance.IsFacebookLoggedIn);
            Assert.NotEqual(facebookGamer, TTAuth.Instance.PrimaryUserId);
            Assert.Equal(facebookGamer, Start.Project<BookKeepingCloudDataMigration>().lastLoggedInUserId);
            string cloud = null;
            // The cloud load answers through a callback, so the engine runs for half a second
            // before the test reads the result and looks for the player-state key in its JSON.
            Start.Project<Fentaza.CloudSave.ICloudSaveService>().LoadFromCloud("CloudSave", result => cloud = result.Value);
            Engine.Run(0.5f);
            Assert.Contains("\"playerStateData\"", cloud);
        }

        [Fact]
        public void TheFirstFacebookLinkGrantsTheConnectCoinsOnceAndARelinkNone()
        {
            OpenSettings();
            Start.Click(Settings + "buttonFacebook", 3f);
            // The garden starts with 1000 coins, so the first link's 1000-coin reward brings the
            // header to 2000.
            Assert.Equal("1000", Start.Text("UI/MainMenu/RewardWindow(Clone)/rewardElementParent/RewardElement(Clone)/textRewardAmount"));
            Assert.Equal("2000", Start.Text(Header + "labelCoin"));

            // Logged out and linked again: the account is Facebook's already, no reward.
            Start.Click(Header + "buttonSettings", 0.5f);
            Start.Click(Settings + "buttonFacebook", 0.5f);
            Start.Click("UI/MainMenu/ModalWindow(Clone)/buttonYes", 3f);
            Start.Click(Header + "buttonSettings", 0.5f);
            Start.Click(Settings + "buttonFacebook", 3f);
            Assert.True(TTAuth.Instance.IsFacebookLoggedIn);
            // Still 2000 after the relink: 1000 + 1000 from the first link and nothing from the
            // second.
            Assert.Equal("2000", Start.Text(Header + "labelCoin"));
        }

        [Fact]
        public void ChangingTheLanguageInTheSettingsChangesTheTextsTheDialoguesTheQuestsAndTheSavedLanguage()
        {
            // A new player: the opening dialogue waits under the settings.
            Start.Game(Prod.ENVIRONMENT, 5f);
            Start.Click(Header + "buttonSettings", 0.5f);
            Assert.Equal("Settings", Start.Text(Settings + "textTitle"));
            Start.Click(Settings + "buttonLanguage", 0.5f);
            const string Rows = "UI/Settings/ChangeLanguageWindow(Clone)/layoutElementContainer";
            // Confirms that the fourth row is Deutsch before the row at index 3 is clicked.
            Assert.Equal("Deutsch", Engine.Find(Rows).transform.GetChild(3).GetComponentInChildren<Text>().text);
            Start.Click(Rows + "/LanguageRow(Clone)[3]", 0.5f);
            Start.Click("UI/Settings/ChangeLanguageWindow(Clone)/buttonOK", 0.5f);
            // The checks run inside try so the language goes back to the default even when an
            // assertion fails.
            try
            {
                Assert.Equal("Einstellungen", Start.Text(Settings + "textTitle"));
                Assert.Equal("Musik", Start.Text(Settings + "toggleMusic/label"));
                Assert.Equal("Mit Facebook verbinden", Start.Text(Settings + "textFacebook"));
                Assert.Equal("de", I2.Loc.LocalizationManager.CurrentLanguage);
                Assert.Equal(LocalizationLang.de, Start.Project<DialogueSystem>().currentLang);
                Assert.Equal("de", ES2.Load<string>("PlayerCurrentLanguage"));
                // The dialogue's next line and the quest window follow.
                Start.Click(Settings + "buttonClose", 0.5f);
                // Two taps move the waiting opening dialogue on to the line checked next, and a
                // further tap with a longer wait moves past it before the quest window opens.
                Start.Click("UI/MainMenu/DialogWindow(Clone)/buttonHitArea", 0.5f);
                Start.Click("UI/MainMenu/DialogWindow(Clone)/buttonHitArea", 0.5f);
                Assert.Equal("Lass ihn uns wieder zum Leben erwecken, Tag für Tag.", Start.Text("UI/MainMenu/DialogWindow(Clone)/textDialogue"));
                Start.Click("UI/MainMenu/DialogWindow(Clone)/buttonHitArea", 1f);
                Start.Click("UI/MainMenu/FooterWindow(Clone)/questButton", 1f);
                Assert.Equal("Wähle eine Bank für den Garten 1", Start.Text("UI/MainMenu/QuestWindow(Clone)/labelQuests"));
            }
            finally
            {
                // The current language outlives the start (the localization library's state): back to the default.
                I2.Loc.LocalizationManager.CurrentLanguage = "en-US";
            }
        }

        [Fact]
        public void TheMatchThreeSettingsPanelTurnsTheMusicAndTheSoundEffectsOff()
        {
            Start.Game(Prod.GAMEPLAY, 4f);
            AudioSource music = AudioControlManager.Instance.bgmManager.musicSource;
            Assert.True(music.isPlaying);
            Assert.Equal("matchThreeMusic", music.clip.name);

            // Both toggles start on, so one tap each turns music and sound effects off, and both
            // choices are saved.
            Start.Click("CanvasPauseGame/Toggle Music", 0.5f);
            Start.Click("CanvasPauseGame/Toggle SFX", 0.5f);
            Assert.False(music.isPlaying);
            Assert.Equal("OFF", Start.Text("CanvasPauseGame/Toggle SFX/textState"));
            Assert.False(ES2.Load<bool>("Music"));
            Assert.False(ES2.Load<bool>("SFX"));

            // The log is cleared so only the swipe's sounds count: none while SFX is off, some
            // once it is turned back on.
            SoundLog.Clear();
            MatchThreeTests.Swipe();
            Assert.Empty(SoundLog.Played);
            Start.Click("CanvasPauseGame/Toggle SFX", 0.5f);
            MatchThreeTests.Swipe();
            Assert.NotEmpty(SoundLog.Played);
        }

        [Fact]
        public void PausingSchedulesTheFullLivesAndReminderNotificationsAndResumingCancelsThem()
        {
            // Two lives short of full: they come back one per 1800 s.
            Start.Game(Prod.SPLASH, 2f, () => ES2.Save(3, "PlayerGameLife2"));
            Program.Run("pause");
            // Delays are stored in milliseconds; integer division turns them into whole seconds,
            // keyed by message.
            Dictionary<string, long> scheduled = LocalNotification.Scheduled.Values.ToDictionary(n => n.message, n => n.delayMs / 1000);
            // Three lives saved, two short of full at 1800 s each gives 3600 s; the lower bound
            // allows for time already counted toward the first life.
            Assert.InRange(scheduled["Your lives are full again. Time to play!"], 3600 - 60, 3600);
            // 86400 s is one day and 604800 s one week, each a fixed delay that does not depend on
            // the lives.
            Assert.Equal(86400, scheduled["The garden misses you! Come back and play."]);
            Assert.Equal(604800, scheduled["It's been a week! Your garden needs you."]);

            Program.Run("resume");
            Assert.Empty(LocalNotification.Scheduled);
        }

        [Fact]
        public void ReachingLevelFiveUnlocksItsAchievementForTheSignedInPlayer()
        {
            // Level 4 is saved, so finishing this level brings the player to level 5.
            Start.Game(Prod.GAMEPLAY, 3f, () => ES2.Save(4, "GameLevel"));
            // The store sign-in of the splash's load.
            Start.Project<AppStoreServices>().SignIn().Subscribe();
            // Swipes at most 20 times and stops as soon as the board no longer waits for a move;
            // the 60 seconds after that let the level's end play out.
            for (int turn = 0; turn < 20 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            Engine.Run(60f);

            IAchievement[] achievements = null;
            // Achievements arrive through a callback, so the engine runs briefly before the list
            // is checked.
            Social.LoadAchievements(a => achievements = a);
            Engine.Run(0.1f);
            Assert.Contains(achievements, a => a.id == "YOUR_ACHIEVEMENT_ID_03" && a.completed);
        }

        [Fact]
        public void OpeningTheCoinShopFromTheTopBarIsLoggedAsAClick()
        {
            var events = new List<string>();
            Application.LogCallback record = (message, stack, type) => events.Add(message);
            Start.Game(Prod.ENVIRONMENT, 5f, () => ES2.Save(2, "GameLevel"));
            // The recorder is attached only after the start, so boot messages are left out and
            // only those from the tap are captured.
            Application.logMessageReceived += record;
            Start.Click(Header + "buttonAddCoin", 0.5f);
            Application.logMessageReceived -= record;
            // Matches the analytics click line by its prefix and by the page and source fields in
            // its JSON.
            Assert.Contains(events, e => e.StartsWith("[Analytics] AppsFlyer clickLog") && e.Contains("\"pageId\":\"COIN_SHOP\"") && e.Contains("\"source\":\"TOP_BAR\""));
        }
    }
}
