// Stand-in for UnityEngine.Application: paths, version, language and quitting for a release player.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hugarian = 18, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24,
        Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31,
        Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug log line, as Unity raises it.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null) return;
            logMessageReceived = null; // a handler that logs must not recurse
            try { handlers(message, stackTrace, type); }
            catch (Exception) { }
            finally { logMessageReceived = handlers + logMessageReceived; }
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            backgroundLoadingPriority = ThreadPriority.Normal;
        }

        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>
        /// The version comes from GAME_APP_VERSION, else "1.0.0", and the identifier and product
        /// name are fixed strings. In Unity, all three come from the project's player settings.
        /// </summary>
        public static string version => Environment.GetEnvironmentVariable("GAME_APP_VERSION") ?? "1.0.0";
        public static string identifier => "com.example.game";
        public static string productName => "Game";
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        /// <summary>GAME_SYSTEM_LANGUAGE names a member; default English.</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;

        /// <summary>GAME_DATA_DIR if set, else ~/.local/share/unity-standin; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-standin");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// This stub only prints the URL to standard output, whereas Unity hands it to the system
        /// to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[Application] OpenURL " + url);
            Console.Out.Flush();
        }

        /// <summary>Ends the run at the end of the frame (OnApplicationQuit, then everything is destroyed).</summary>
        public static void Quit() => PlayerLoop.s_QuitRequested = true;
    }
}
