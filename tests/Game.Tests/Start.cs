using System;
using System.IO;
using Host;
using UnityEngine.StandIn;
using Zenject;

namespace Game.Tests
{
    /// <summary>Starts the game as the start program does, on a fresh data folder (a first run).</summary>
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
            afterReset?.Invoke();
            SceneTable.RegisterAll(firstScene);
            ProjectInstallers.Register();
            Program.StartFileServer();
            Engine.Start(SceneTable.Startup);
            Engine.Run(seconds);
        }

        public static T Project<T>() => ProjectContext.Instance.Container.Resolve<T>();

        public static T Scene<T>() => UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();
    }
}
