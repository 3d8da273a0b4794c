// Stand-in for the Bugsnag crash reporter (global namespace): prints the error reports it would send ("[Bugsnag] ...").
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
    public enum LogSeverity { Log, Warning, Assert, Error, Exception }

    /// <summary>Logs of this severity and above are reported.</summary>
    public static LogSeverity NotifyLevel { get; set; } = LogSeverity.Exception;

    public static void createBugsnagInstance(GameObject gameObject, string apiKey)
    {
        gameObject.AddComponent<Bugsnag>();
        Application.logMessageReceived -= Report;
        Application.logMessageReceived += Report;
        Debug.Log("[Bugsnag] Reporting errors (api key " + apiKey + ")");
    }

    static void Report(string condition, string stackTrace, LogType type)
    {
        var severity = type == LogType.Exception ? LogSeverity.Exception : type == LogType.Error ? LogSeverity.Error
            : type == LogType.Assert ? LogSeverity.Assert : type == LogType.Warning ? LogSeverity.Warning : LogSeverity.Log;
        if (severity >= NotifyLevel) Debug.Log("[Bugsnag] " + severity + " report: " + condition);
    }
}
