using System;
using System.Collections.Generic;
using Host;
using UnityEngine.SceneManagement;
using UniRx;
using UnityEngine.StandIn;
using Xunit;
using Dev = SOLLERIOConstants.Scenes.Developments;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J01 boot and scene switching, J02 disclaimer, J05 loading screen: from the start's scene table.</summary>
    public class SceneFlowTests : IDisposable
    {
        readonly List<string> loaded = new List<string>();

        /// <summary>A first run (empty data folder) of the start with the given first scene and system language.</summary>
        void Boot(string firstScene, string systemLanguage = "English", Action save = null)
        {
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", systemLanguage);
            Start.Game(firstScene, 0.5f, () => { SceneManager.sceneLoaded += OnLoaded; save?.Invoke(); });
        }

        void OnLoaded(Scene scene, LoadSceneMode mode) => loaded.Add(scene.name);

        public void Dispose()
        {
            SceneManager.sceneLoaded -= OnLoaded;
            Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", null);
        }

        /// <summary>The first run's storage-permission disclaimer: OK asks Android, which grants, and the splash loads.</summary>
        static void AcceptDisclaimer()
        {
            Program.Run("click Canvas/disclaimerWindow/okButton");
            Engine.Run(1.5f);
        }

        [Fact]
        public void TesterPicksAnEnvironmentAndTheGameGoesOnToTheSplash()
        {
            Boot(Dev.APP_SETUP);
            Program.Run("click Canvas/uiSelectAppEnv/buttonStaging");
            Engine.Run(1f);
            // The language window is not asked for, so only the disclaimer shows. Back opens the quit
            // prompt and back again closes it: OK then asks Android for the permission once.
            Assert.Null(Engine.Find("Canvas/changeLanguageWindow"));
            Program.Run("key Escape");
            Program.Run("key Escape");
            Assert.Null(Engine.Find("Canvas/quitConfirmationViewController"));
            var asked = new List<string>();
            UnityEngine.Application.LogCallback record = (message, stack, type) => { if (message.StartsWith("[Permission]")) asked.Add(message); };
            UnityEngine.Application.logMessageReceived += record;
            AcceptDisclaimer();
            UnityEngine.Application.logMessageReceived -= record;
            Assert.Single(asked);

            Assert.Equal(new[] { SceneTable.Startup, Dev.APP_SETUP, Dev.ANNOUNCEMENT_DATE_SETTER, Prod.DISCLAIMER, Prod.SPLASH }, loaded);
            Assert.Equal(AppENV.STAGING, Start.Project<AppEnvironmentData>().ENV);
        }

        [Fact]
        public void UnsupportedSystemLanguageAsksForALanguageThenTheDisclaimerLeadsToTheSplash()
        {
            Boot(Prod.DISCLAIMER, "Japanese");
            Assert.NotNull(Engine.Find("Canvas/changeLanguageWindow"));
            Assert.Null(Engine.Find("Canvas/disclaimerWindow"));

            // The rows are sorted by asset name: the first is Chinese.
            Program.Run("click Canvas/changeLanguageWindow/layoutElementContainer/LanguageRow(Clone)[0]");
            Program.Run("click Canvas/changeLanguageWindow/buttonOK");
            Engine.Run(0.2f);
            Assert.Null(Engine.Find("Canvas/changeLanguageWindow"));
            Assert.NotNull(Engine.Find("Canvas/disclaimerWindow"));

            // Back opens the quit prompt; cancel closes it and the disclaimer stays.
            Program.Run("key Escape");
            Assert.NotNull(Engine.Find("Canvas/quitConfirmationViewController"));
            Program.Run("click Canvas/quitConfirmationViewController/cancelButton");
            Assert.Null(Engine.Find("Canvas/quitConfirmationViewController"));
            Assert.False(Engine.HasQuit);

            AcceptDisclaimer();
            Assert.Equal(Prod.SPLASH, SceneManager.GetActiveScene().name);
            Assert.Equal("zh", Start.Project<Fentaza.Dreamscapes.PlayerStateData>().currentLanguage.Value);
            Assert.Equal("zh", I2.Loc.LocalizationManager.CurrentLanguage);
        }

        /// <summary>J03: the splash's initial load runs against the stand-ins (store sign-in, offer schedule, the remote
        /// config from the file server, login, announcements), then a returning player's Play goes through 03-Loading to
        /// the garden.</summary>
        [Fact]
        public void SplashLoadsTheRemoteDataThenPlayGoesThroughTheLoadingScreenToTheGarden()
        {
            // Level 1 plays the intro cutscene first; a returning player (level 2) goes straight to the garden.
            Boot(Prod.DISCLAIMER, save: () => ES2.Save(2, "GameLevel"));
            AcceptDisclaimer();
            Engine.Run(5f);

            const string menu = "UI/Splash/MainMenuWindow(Clone)/";
            Assert.Equal(1f, Engine.Find(menu + "loadingBar").GetComponent<UnityEngine.UI.Slider>().value);
            Assert.True(Engine.Find(menu + "playButton").GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.True(Fentaza.Auth.TTAuth.Instance.IsPrimaryLoggedIn);
            Assert.Equal(2, Start.Project<Fentaza.Dreamscapes.BookKeepingLoadData>().announcementData.Count);

            // J05: the loading screen comes over the splash with a tip, unloads the splash under it, then loads the garden.
            Program.Run("click " + menu + "playButton");
            Engine.Run(1.5f);
            Assert.True(Start.IsLoaded(Prod.LOADING) && Start.IsLoaded(Prod.SPLASH));
            Assert.NotEmpty(Engine.Find("LoadingCanvas/tipsParent").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Engine.Run(0.7f);
            Assert.False(Start.IsLoaded(Prod.SPLASH));
            Assert.Equal(Prod.LOADING, SceneManager.GetActiveScene().name);

            Engine.Run(2.3f);
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));
            Assert.False(Start.IsLoaded(Prod.LOADING));
        }

        /// <summary>J03: with the remote files out of reach the load stops at the error window; a retry while they still are
        /// brings it back with one Retry, which, once they are served again, loads on to the main menu.</summary>
        [Fact]
        public void AFailedLoadShowsTheErrorWindowAndItsRetryLoadsAgain()
        {
            Program.StartFileServer();
            // The game's requests go to a port nothing serves.
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "1");
            const string modal = "UI/Splash/ModalWindow(Clone)/";
            try
            {
                Boot(Prod.DISCLAIMER);
                AcceptDisclaimer();
                Engine.Run(5f);
                Start.Click(modal + "buttonContainer/ButtonYes(Clone)", 5f);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
            }
            Assert.Equal("Retry", Start.Text(modal + "buttonContainer/ButtonYes(Clone)/textButton"));
            Assert.Single(Engine.Find(modal + "buttonContainer").GetComponentsInChildren<SplashModalButtonViewController>());
            Assert.NotEqual(Fentaza.Dreamscapes.SplashState.MAIN, Start.Scene<Fentaza.Dreamscapes.BookKeepingSplashData>().splashState.Value);

            Program.Run("click " + modal + "buttonContainer/ButtonYes(Clone)");
            Engine.Run(5f);
            Assert.False(Engine.Find("UI/Splash/ModalWindow(Clone)").GetComponent<UnityEngine.Canvas>().enabled);
            Assert.Equal(Fentaza.Dreamscapes.SplashState.MAIN, Start.Scene<Fentaza.Dreamscapes.BookKeepingSplashData>().splashState.Value);
            Assert.Equal(2, Start.Project<Fentaza.Dreamscapes.BookKeepingLoadData>().announcementData.Count);
        }

        /// <summary>J04: the staging config's level manifest lists a level the device lacks; with the level files out of
        /// reach the splash shows the download's error, whose retry, once they are served, downloads them with their
        /// progress; the splash shows the config's version, and a returning player at that level plays it.</summary>
        [Fact]
        public void StagingsLevelManifestDownloadsTheMissingLevelAndItIsPlayed()
        {
            Start.Game(Dev.APP_SETUP, 0.5f, () => ES2.Save(6, "GameLevel"));
            // The level files go out of reach when the level download starts.
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            Start.Project<Fentaza.Dreamscapes.GlobalSignal.LevelCheckStartSignal>().Listen(() => Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "1"));
            try
            {
                Program.Run("click Canvas/uiSelectAppEnv/buttonStaging");
                Engine.Run(1f);
                AcceptDisclaimer();
                Engine.Run(3f);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
            }
            const string modal = "UI/Splash/ModalWindow(Clone)/";
            Assert.StartsWith("Can't reach the server.", Start.Text(modal + "textMessage"));
            var shown = new List<string>();
            Start.Scene<Fentaza.Dreamscapes.BookKeepingSplashData>().splashInfoText.Subscribe(shown.Add);
            Start.Click(modal + "buttonContainer/ButtonYes(Clone)", 5f);
            Assert.Contains("Downloading new levels: 100%", shown);
            Assert.Equal("1.1.0-1.0.0-S", Start.Text("UI/Splash/MainMenuWindow(Clone)/textClientVersionNumber"));

            Program.Run("click UI/Splash/MainMenuWindow(Clone)/playButton");
            Engine.Run(6f);
            Program.Run("click UI/MainMenu/FooterWindow(Clone)/playButton");
            Assert.Equal("Level 6", Start.Text("UI/MainMenu/LoadoutWindow(Clone)/textLevelName"));
            Program.Run("click UI/MainMenu/LoadoutWindow(Clone)/buttonPlay");
            Engine.Run(8f);
            Assert.Equal("New Level", Start.Scene<Fentaza.Dreamscapes.LevelData>().LevelName);
        }
    }
}
