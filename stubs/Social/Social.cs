// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local test player; scores and achievements kept in memory and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only Authenticate is declared here; Unity's ILocalUser also extends IUserProfile and has
    /// authenticated, friends, underage and LoadFriends.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Declares no members, unlike Unity's IScore, which exposes value, leaderboardID, rank,
    /// userID, date and ReportScore.
    /// </summary>
    public interface IScore
    {
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    /// <summary>
    /// Empty here; Unity's IAchievementDescription exposes id, title, image, the achieved and
    /// unachieved descriptions, hidden and points.
    /// </summary>
    public interface IAchievementDescription
    {
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The signed-in test player's scores and achievements, shared by Social and PlayGamesPlatform.</summary>
    internal sealed class SocialTestPlayer : ILocalUser
    {
        internal sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
        }

        internal sealed class Achievement : IAchievement, IAchievementDescription
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public int steps { get; set; }
            public bool completed => percentCompleted >= 100;
        }

        public static readonly SocialTestPlayer Instance = new SocialTestPlayer();

        SocialTestPlayer()
        {
            Engine.Resetting += () =>
            {
                authenticated = false;
                Scores.Clear();
                Achievements.Clear();
            };
        }
        public readonly List<Score> Scores = new List<Score>();
        public readonly Dictionary<string, Achievement> Achievements = new Dictionary<string, Achievement>();

        public bool authenticated { get; private set; }
        public string userName => "Test Player";

        public void Authenticate(Action<bool> callback) => ServiceLoop.Post(() =>
        {
            authenticated = true;
            Debug.Log("[Social] Signed in as " + userName);
            callback?.Invoke(true);
        });

        public void SignOut()
        {
            authenticated = false;
            Debug.Log("[Social] Signed out");
        }

        /// <summary>Records the change and answers next frame; refused while signed out.</summary>
        public void Achieve(string achievementId, Func<Achievement, string> change, Action<bool> callback) => ServiceLoop.Post(() =>
        {
            if (authenticated)
            {
                if (!Achievements.TryGetValue(achievementId, out var a)) Achievements[achievementId] = a = new Achievement { id = achievementId };
                Debug.Log("[Social] Achievement " + achievementId + ": " + change(a));
            }
            callback?.Invoke(authenticated);
        });
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static SocialTestPlayer Player => SocialTestPlayer.Instance;

        public static ILocalUser localUser => Player;

        public static void ReportScore(long score, string board, Action<bool> callback) => ServiceLoop.Post(() =>
        {
            if (Player.authenticated)
            {
                Player.Scores.Add(new SocialTestPlayer.Score { leaderboardID = board, value = score });
                Debug.Log("[Social] Score " + score + " on " + board);
            }
            callback?.Invoke(Player.authenticated);
        });

        public static void LoadScores(string board, Action<IScore[]> callback) =>
            ServiceLoop.Post(() => callback?.Invoke(Player.Scores.Where(s => s.leaderboardID == board).OrderByDescending(s => s.value).ToArray<IScore>()));

        public static void LoadAchievements(Action<IAchievement[]> callback) =>
            ServiceLoop.Post(() => callback?.Invoke(Player.Achievements.Values.ToArray<IAchievement>()));

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) =>
            ServiceLoop.Post(() => callback?.Invoke(Player.Achievements.Values.ToArray<IAchievementDescription>()));

        /// <summary>
        /// Only logs the recorded scores; Unity's Social.ShowLeaderboardUI opens the active
        /// platform's leaderboard interface.
        /// </summary>
        public static void ShowLeaderboardUI() => Debug.Log("[Social] Leaderboard UI: " + string.Join(", ", Player.Scores.Select(s => s.leaderboardID + "=" + s.value)));

        public static void ShowAchievementsUI() => Debug.Log("[Social] Achievements UI: " + string.Join(", ", Player.Achievements.Values.Select(a => a.id + "=" + a.percentCompleted + "%")));
    }
}
