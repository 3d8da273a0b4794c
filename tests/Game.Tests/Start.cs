using System;
using System.IO;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Zenject;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>Starts the game as the start program does, on a fresh data folder (a first run); and what the tests read
    /// and tap in it.</summary>
    static class Start
    {
        public static void NewDataFolder() =>
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game-tests-").FullName);

        /// <summary>The start program whose startup scene loads firstScene, run for the given seconds (afterReset: what
        /// to hook up before the first scene; newDataFolder false: the last start's saved data, a restart).</summary>
        public static void Game(string firstScene, float seconds, Action afterReset = null, bool newDataFolder = true)
        {
            if (newDataFolder) NewDataFolder();
            Engine.Reset();
            // A new process: the game's statics as they start.
            AdviceSystem.loseTimes = 0;
            afterReset?.Invoke();
            SceneTable.RegisterAll(firstScene);
            ProjectInstallers.Register();
            Program.StartFileServer();
            Engine.Start(SceneTable.Startup);
            Engine.Run(seconds);
        }

        /// <summary>A first run (save: a returning player's save) through the disclaimer's OK to the splash, its load (the
        /// announcements from stubs/server) done.</summary>
        public static void Splash(Action save = null)
        {
            Game(Prod.DISCLAIMER, 1f, save);
            Program.Run("click Canvas/disclaimerWindow/okButton");
            Engine.Run(6f);
        }

        /// <summary>A returning player at that level (save: what else the save holds) in the garden: its Play, then the
        /// loadout's Play, into the level.</summary>
        public static void LevelFromGarden(int level, Action save = null)
        {
            Game(Prod.ENVIRONMENT, 5f, () => { ES2.Save(level, "GameLevel"); save?.Invoke(); });
            PlayFromGarden();
        }

        /// <summary>A returning player's save past the garden's tutorials up to level 5 (first quest, the loadout's booster,
        /// edit decoration), which would stand between the garden's Play and the level.</summary>
        public static void PastGardenTutorials() => ES2.Save(new System.Collections.Generic.List<string>
            { "ENVIRONMENT_DECORATE_1", "ENVIRONMENT_BOOSTER_STRIPE_AREA", "ENVIRONMENT_REDECORATE_1" }, "TutorialsDone");

        /// <summary>In the garden, its Play, then the loadout's Play: the player's level.</summary>
        public static void PlayFromGarden()
        {
            Click("UI/MainMenu/FooterWindow(Clone)/playButton", 1f);
            Click("UI/MainMenu/LoadoutWindow(Clone)/buttonPlay", 6f);
        }

        public static T Project<T>() => ProjectContext.Instance.Container.Resolve<T>();

        public static T Scene<T>() => UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

        public static bool IsLoaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

        /// <summary>The scene's active UI state.</summary>
        public static EnumState UiState => Scene<UIModel>().activeState.Name;

        public static string Text(string path) => Engine.Find(path).GetComponent<Text>().text;

        public static void Click(string path, float seconds)
        {
            Program.Run("click " + path);
            Engine.Run(seconds);
        }
    }
}
