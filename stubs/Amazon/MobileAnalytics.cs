// Stand-in for the AWS Mobile Analytics SDK (Amazon, Amazon.CognitoIdentity, Amazon.MobileAnalytics, Amazon.Runtime, Amazon.Util): records and prints the events it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Amazon
{
    public class RegionEndpoint
    {
    }

    public class UnityInitializer : MonoBehaviour
    {
    }

    [System.Flags]
    public enum LoggingOptions { None = 0, Log4Net = 1, SystemDiagnostics = 2, UnityLogger = 4 }
    public enum ResponseLoggingOption { Never, OnError, Always }
    public enum LogMetricsFormatOption { Standard, JSON }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWWW, UnityWebRequest }

        public static HttpClientOption HttpClient { get; set; }
        public static Util.LoggingConfig LoggingConfig { get; } = new Util.LoggingConfig();
    }
}

namespace Amazon.Util
{
    public class LoggingConfig
    {
        public LoggingOptions LogTo { get; set; }
        public bool LogMetrics { get; set; }
        public ResponseLoggingOption LogResponses { get; set; }
        public int LogResponsesSizeLimit { get; set; }
        public LogMetricsFormatOption LogMetricsFormat { get; set; }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : Runtime.AWSCredentials
    {
        /// <summary>
        /// Both arguments are ignored here, whereas the SDK's credentials fetch temporary AWS keys
        /// from the given Cognito identity pool.
        /// </summary>
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
    }
}

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public class MobileAnalyticsManagerConfig
    {
        public bool AllowUseDataNetwork { get; set; }
    }

    public abstract class MobileAnalyticsEvent
    {
        static readonly Dictionary<string, string> s_GlobalAttributes = new Dictionary<string, string>();
        internal readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
        internal readonly Dictionary<string, double> Metrics = new Dictionary<string, double>();

        public void AddAttribute(string name, string value) => Attributes[name] = value;
        public void AddMetric(string name, double value) => Metrics[name] = value;
        /// <summary>Adds the attribute to every event recorded from now on.</summary>
        public void AddGlobalAttribute(string name, string value) => s_GlobalAttributes[name] = value;

        internal abstract string EventType { get; }

        internal string Describe() => EventType + " " + string.Join(", ",
            s_GlobalAttributes.Concat(Attributes).Select(a => a.Key + "=" + a.Value).Concat(Metrics.Select(m => m.Key + "=" + m.Value)));
    }

    public class CustomEvent : MobileAnalyticsEvent
    {
        readonly string m_Type;
        public CustomEvent(string eventType) { m_Type = eventType; }
        internal override string EventType => m_Type;
    }

    public class MonetizationEvent : MobileAnalyticsEvent
    {
        public double? Quantity { get; set; }
        public double? ItemPrice { get; set; }
        public string ProductId { get; set; }
        public string Currency { get; set; }
        public string TransactionId { get; set; }
        public string Store { get; set; }

        internal override string EventType =>
            "_monetization.purchase " + ProductId + " x" + Quantity + " " + ItemPrice + " " + Currency + " (" + Store + ", " + TransactionId + ")";
    }

    public class MobileAnalyticsManager
    {
        static readonly Dictionary<string, MobileAnalyticsManager> s_Instances = new Dictionary<string, MobileAnalyticsManager>();

        /// <summary>
        /// One manager is kept per app id; the credentials, region and config are ignored, so no
        /// connection to AWS is made.
        /// </summary>
        public static MobileAnalyticsManager GetOrCreateInstance(string appId, Runtime.AWSCredentials credentials, RegionEndpoint region, MobileAnalyticsManagerConfig config)
        {
            if (!s_Instances.TryGetValue(appId, out var manager)) s_Instances[appId] = manager = new MobileAnalyticsManager();
            return manager;
        }

        /// <summary>
        /// The SDK queues the event and submits it to the Mobile Analytics service; here it is only
        /// printed, with the global attributes first, then the event's own attributes, then its
        /// metrics.
        /// </summary>
        public void RecordEvent(MobileAnalyticsEvent e) => Debug.Log("[Analytics] AWS " + e.Describe());
        public void PauseSession() => Debug.Log("[Analytics] AWS session paused");
        public void ResumeSession() => Debug.Log("[Analytics] AWS session resumed");
    }
}
