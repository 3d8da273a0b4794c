// Stand-in for the CotC SDK entry points (CotcGameObject, Cloud, CotcSettings, Common, LoginNetwork): logins answered from the local store, next frame.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace CotcSdk
{
    public enum LoginNetwork { Anonymous, Email, Facebook, GooglePlus, GameCenter }

    public static class LoginNetworkExtensions
    {
        /// <summary>The network's name as the server knows it, e.g. "facebook".</summary>
        public static string Describe(this LoginNetwork network) => network.ToString().ToLowerInvariant();
    }

    public static class Common
    {
        public static void Log(string text) => Debug.Log("[CotC] " + text);
        public static void LogWarning(string text) => Debug.LogWarning("[CotC] " + text);
        public static void LogError(string text) => Debug.LogError("[CotC] " + text);
    }

    public class CotcSettings
    {
        public static CotcSettings Instance { get; } = new CotcSettings();
        /// <summary>Index of the server environment (0 sandbox, 1 production); one local store serves both.</summary>
        public int SelectedEnvironment { get; set; }
    }

    public class CotcGameObject : MonoBehaviour
    {
        static readonly Cloud s_Cloud = new Cloud();

        public Promise<Cloud> GetCloud() => Cloud.Answer(() => s_Cloud);

        /// <summary>The SDK's object lives for the whole run.</summary>
        void Awake() => DontDestroyOnLoad(gameObject);
    }

    public class Cloud
    {
        internal Cloud() { }

        /// <summary>Does the work in the next frame and settles the promise there with its result or failure.</summary>
        internal static Promise<T> Answer<T>(Func<T> work)
        {
            var promise = new Promise<T>();
            ServiceLoop.Post(() =>
            {
                T value;
                try { value = work(); }
                catch (Exception ex)
                {
                    promise.Reject(ex as CotcException ?? new CotcException(ErrorCode.ServerError, ex.Message));
                    return;
                }
                promise.PostResult(value);
            });
            return promise;
        }

        internal static CotcException ServerError(string name, string message = null) =>
            new CotcException(ErrorCode.ServerError, name, new Bundle(new JObject { ["name"] = name, ["message"] = message ?? name }));

        public Promise<Gamer> LoginAnonymously(Bundle additionalOptions = null) =>
            Answer(() => LoggedIn(CotcStore.Create("anonymous", null, null), additionalOptions));

        /// <summary>Logs into the gamer linked to this network account; a new one is registered unless preventRegistration.</summary>
        public Promise<Gamer> Login(LoginNetwork network, string networkId, string networkSecret, bool preventRegistration = false, Bundle additionalOptions = null) =>
            Answer(() =>
            {
                if (string.IsNullOrEmpty(networkId) || string.IsNullOrEmpty(networkSecret))
                    throw new CotcException(ErrorCode.BadParameters, "Missing network id or secret");
                var id = CotcStore.FindByNetwork(network.Describe(), networkId);
                if (id == null && preventRegistration) throw ServerError("PreventRegistration", "No gamer is linked to this account");
                return LoggedIn(id ?? CotcStore.Create(network.Describe(), networkId, FacebookTestPlayer.Find(networkId)), additionalOptions);
            });

        public Promise<Gamer> ResumeSession(string gamerId, string gamerSecret, Bundle additionalOptions = null) =>
            Answer(() =>
            {
                var record = CotcStore.Gamer(gamerId);
                if (record == null || (string)record["secret"] != gamerSecret) throw ServerError("BadGamerCredentials", "Invalid gamer id or secret");
                return LoggedIn(gamerId, additionalOptions);
            });

        public Promise<Done> Logout(Gamer gamer) => Answer(() => new Done(true));

        /// <summary>The server's clock: {"utc": ISO 8601 time}.</summary>
        public Promise<Bundle> Ping() => Answer(() => new Bundle(new JObject { ["utc"] = DateTime.UtcNow.ToString("o") }));

        /// <summary>Login options may name a batch to run right after login ({"thenBatch": {"name", "params"}}).</summary>
        static Gamer LoggedIn(string gamerId, Bundle options)
        {
            var gamer = new Gamer(gamerId);
            var then = options?["thenBatch"];
            if (then != null && then.Type == Bundle.DataType.Object)
            {
                try { CotcBatches.Run(gamer, then["name"], then["params"]); }
                catch (CotcException ex) { Common.LogWarning("Login batch failed: " + ex.Message); }
            }
            return gamer;
        }
    }
}
