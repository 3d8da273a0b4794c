// Stand-in for the Facebook SDK (Facebook.Unity): a local test player; login succeeds with a fixed test user and token, and the Graph API answers /me and /me/friends.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
    }

    internal class FacebookResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        static FB()
        {
            Engine.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            ServiceLoop.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            ServiceLoop.Post(() =>
            {
                var result = new FacebookResult();
                if (!IsInitialized) result.Error = "You must call FB.Init before logging in";
                else
                {
                    // No dialog is shown and the permissions are only written to the log, so after
                    // Init this always succeeds with the same token. In the Facebook SDK the
                    // player is asked and may cancel or refuse.
                    AccessToken.CurrentAccessToken = new AccessToken(FacebookTestPlayer.Token, FacebookTestPlayer.UserId);
                    result.RawResult = new JObject { ["user_id"] = FacebookTestPlayer.UserId, ["access_token"] = FacebookTestPlayer.Token }.ToString();
                    Debug.Log("[Facebook] Logged in as the test player " + FacebookTestPlayer.UserId + " (" + string.Join(",", permissions ?? new string[0]) + ")");
                }
                callback?.Invoke(result);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] Logged out");
        }

        /// <summary>Answers the Graph API paths the game asks: /me and /me/friends (query string ignored).</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            ServiceLoop.Post(() =>
            {
                var result = new FacebookResult();
                var path = query.Split('?')[0].TrimEnd('/');
                if (!IsLoggedIn) result.Error = "An active access token must be used to query information about the current user.";
                else if (method == HttpMethod.GET && path == "/me") result.RawResult = FacebookTestPlayer.Me.ToString();
                else if (method == HttpMethod.GET && path == "/me/friends")
                    result.RawResult = new JObject { ["data"] = FacebookTestPlayer.Friends, ["summary"] = new JObject { ["total_count"] = FacebookTestPlayer.Friends.Count } }.ToString();
                else result.Error = "Unsupported request: " + method + " " + query;
                callback?.Invoke(result);
            });
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The Facebook user the local test player signs in as, and the friends it has.</summary>
    internal static class FacebookTestPlayer
    {
        public const string UserId = "100000000000001";
        public const string Token = "EAAStandInTestPlayerToken";

        static JObject User(string id, string first, string last) => new JObject
        {
            ["id"] = id,
            ["name"] = first + " " + last,
            ["first_name"] = first,
            ["last_name"] = last,
            ["email"] = first.ToLowerInvariant() + "@example.com",
            ["picture"] = new JObject { ["data"] = new JObject { ["url"] = FileServer.RootUrl + "dev/images/avatar.png" } },
        };

        public static JObject Me => User(UserId, "Test", "Player");
        public static JArray Friends => new JArray(User("100000000000002", "Alice", "Gardner"), User("100000000000003", "Bob", "Bloom"));

        public static JObject Find(string id) => id == UserId ? Me : (JObject)Friends.FirstOrDefault(f => (string)f["id"] == id);
    }
}
