// The start program: plays the Unity player's part. It registers the scenes (SceneTable), loads the
// startup scene, runs the player loop and reads typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            SceneTable.RegisterAll(args.Length > 0 ? args[0] : SceneTable.FirstScene);
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[Scene] loaded {scene.name} ({mode})");
            SceneManager.sceneUnloaded += scene => Console.WriteLine($"[Scene] unloaded {scene.name}");
            ProjectInstallers.Register();
            StartFileServer();
            Engine.Start(SceneTable.Startup);
            string line;
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim()))
                    break;
            }
            if (!Engine.HasQuit)
                Engine.Quit();
            return 0;
        }

        /// <summary>Serves the repo's stubs/server (the remote files), found from the program's folder upwards, else from
        /// the repo the program was built from.</summary>
        public static void StartFileServer()
        {
            string repo = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value;
            foreach (string start in new[] { AppContext.BaseDirectory, repo })
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string folder = Path.Combine(dir.FullName, "stubs", "server");
                    if (Directory.Exists(folder))
                    {
                        FileServer.Start(folder);
                        return;
                    }
                }
            Console.WriteLine("[Server] stubs/server not found: remote files are not served");
        }

        /// <summary>Runs one typed command; false ends the program.</summary>
        public static bool Run(string command)
        {
            if (command.Length == 0 || command.StartsWith("#"))
                return true;
            string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    {
                        Console.WriteLine("usage: wait SECONDS");
                        return true;
                    }
                    Engine.Run(seconds);
                    return true;
                case "pause":
                case "resume":
                    // The app sent to the background and back: OnApplicationPause/Focus, then a frame.
                    Engine.Pause(words[0] == "pause");
                    Engine.Step();
                    return true;
                case "quit":
                    Engine.Quit();
                    return false;
                default:
                    if (InputCommands.TryRun(words[0], rest))
                        return true;
                    Console.WriteLine($"unknown command: {words[0]}");
                    return true;
            }
        }
    }
}
