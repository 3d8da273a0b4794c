// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): device logins, title news and player events kept in persistentDataPath/playfab-standin.json, answered next frame.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.StandIn;

namespace PlayFab
{
    public enum PlayFabErrorCode { AccountNotFound = 1001, NotAuthenticated = 1074 }

    public class PlayFabError
    {
        public PlayFabErrorCode Error { get; internal set; }
        public string ErrorMessage { get; internal set; }
    }

    public static class PlayFabClientAPI
    {
        static string s_PlayFabId;

        static PlayFabClientAPI() { Engine.Resetting += () => s_PlayFabId = null; }

        public static bool IsClientLoggedIn() => s_PlayFabId != null;

        /// <summary>Answers next frame: the result from the stored data, or the error the work throws.</summary>
        static void Answer<T>(Func<JObject, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin = true)
        {
            ServiceLoop.Post(() =>
            {
                T result;
                var path = Path.Combine(Application.persistentDataPath, "playfab-standin.json");
                try
                {
                    if (needsLogin && !IsClientLoggedIn()) throw new PlayFabException(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    var data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject { ["devices"] = new JObject(), ["titleNews"] = new JArray() };
                    result = work(data);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, data.ToString());
                }
                catch (PlayFabException ex)
                {
                    errorCallback?.Invoke(new PlayFabError { Error = ex.Code, ErrorMessage = ex.Message });
                    return;
                }
                resultCallback?.Invoke(result);
            });
        }

        sealed class PlayFabException : Exception
        {
            public PlayFabException(PlayFabErrorCode code, string message) : base(message) { Code = code; }
            public PlayFabErrorCode Code { get; }
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                var devices = (JObject)data["devices"];
                var id = (string)devices[request.AndroidDeviceId ?? ""];
                bool created = id == null;
                if (created && request.CreateAccount != true) throw new PlayFabException(PlayFabErrorCode.AccountNotFound, "User not found");
                if (created) devices[request.AndroidDeviceId ?? ""] = id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                s_PlayFabId = id;
                return new LoginResult { PlayFabId = id };
            }, resultCallback, errorCallback, needsLogin: false);

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                ((JObject)data["devices"]).Remove(request.AndroidDeviceId ?? "");
                return new UnlinkAndroidDeviceIDResult();
            }, resultCallback, errorCallback);

        /// <summary>The title's news, newest first, as stored under "titleNews" in the data file.</summary>
        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => new GetTitleNewsResult { News = data["titleNews"].ToObject<List<TitleNewsItem>>() }, resultCallback, errorCallback);

        /// <summary>The server's clock (UTC); answered without a login.</summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, errorCallback, needsLogin: false);

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                Debug.Log("[Analytics] PlayFab " + request.EventName + " " + JsonConvert.SerializeObject(request.Body));
                return new WriteEventResponse { EventId = Guid.NewGuid().ToString("N") };
            }, resultCallback, errorCallback);
    }
}

namespace PlayFab.Json
{
    /// <summary>Namespace placeholder: the game imports PlayFab.Json but calls nothing in it.</summary>
    public static class PlayFabSimpleJson
    {
    }
}
