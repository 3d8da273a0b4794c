// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the platform behind Social, with the local test player.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.StandIn;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// The configuration is ignored in this stub; Play Games applies it to the instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Debug.Log("[Social] Play Games configured");

        /// <summary>Makes Play Games the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("[Social] Play Games activated");
            return Instance;
        }

        public void SignOut() => SocialTestPlayer.Instance.SignOut();

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) =>
            SocialTestPlayer.Instance.Achieve(achievementId, a => "+" + steps + " steps = " + (a.steps += steps), callback);

        public void UnlockAchievement(string achievementId, Action<bool> callback) =>
            SocialTestPlayer.Instance.Achieve(achievementId, a => "unlocked (" + (a.percentCompleted = 100) + "%)", callback);
    }
}
