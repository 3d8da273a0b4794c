// Stand-in for UnityEngine.Debug: the log goes to stdout, one line each ("[Log] msg", "[Warning] msg", ...).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        /// <summary>A release player: the game skips its debug-only paths.</summary>
        public static bool isDebugBuild => false;

        internal static void Write(LogType type, string message, string stackTrace = "")
        {
            string tag = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : type == LogType.Exception ? "Exception" : type == LogType.Assert ? "Assert" : "Error";
            lock (s_Lock)
            {
                Console.Out.WriteLine("[" + tag + "] " + message);
                if (stackTrace.Length > 0 && Environment.GetEnvironmentVariable("GAME_LOG_STACK") == "1") Console.Out.WriteLine(stackTrace);
                Console.Out.Flush();
            }
            Application.RaiseLog(message, stackTrace, type);
        }

        static string Text(object message) => message == null ? "Null" : message is Object o && (object)o != null && !Object.IsAlive(o) ? "null" : message.ToString();

        public static void Log(object message) => Write(LogType.Log, Text(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, Text(message));
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the console entry to that
        /// object.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, Text(message));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) { Write(LogType.Exception, "NullReferenceException: exception is null"); return; }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
    }
}
