/*
 * Implements ILeaderboardService on Unity's Social API, with the Google Play Games plugin
 * activated as its platform. The constructor configures and activates Play Games, so later Social
 * calls reach it, and each new instance repeats that setup. The remaining methods forward to
 * Social or PlayGamesPlatform.Instance and pass the caller's callback through, most of them with a
 * log line. ReportProgress only logs a warning.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Fentaza.Leaderboard
{
    public class ULeaderboardService : ILeaderboardService
    {
        public ULeaderboardService()
        {
            // Builds the default configuration, with no builder options set.
            var config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            // Plugin logging is on only in development builds.
            PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
            // Activate installs Play Games as Social.Active, which is why the Social.* calls below
            // go to it.
            PlayGamesPlatform.Activate();
        }

        public void SignIn(Action<bool> callback)
        {
            // The bool result from authentication is passed on unchanged; the null check allows
            // callers to omit the callback.
            Social.localUser.Authenticate((result) =>
            {
                Debug.Log("ULeaderboardService: Unity leaderboard login result: " + result);
                if (callback != null)
                    callback(result);
            });
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
            Debug.Log("ULeaderboardService: Unity leaderboard logged out!");
        }

        public void ReportScore(string boardId, long score, Action<bool> callback)
        {
            Debug.Log("ULeaderboardService: Reporting score of " + boardId + ", at " + score);
            // Social.ReportScore takes the score before the board id, the reverse of this method's
            // parameter order.
            Social.ReportScore(score, boardId, callback);
        }

        public void LoadScores(string boardId, Action<IScore[]> callback)
        {
            Debug.Log("ULeaderboardService: Loading scores of " + boardId);
            Social.LoadScores(boardId, callback);
        }

        public void ShowLeaderboardUI()
        {
            Social.ShowLeaderboardUI();
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Debug.LogWarning("ULeaderboardService: This method only work in iOS, for Android please use IncrementalAchievement or UnlockAchivement");
        }

        public void IncrementalAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Debug.Log("ULeaderboardService: Incrementing achievement " + achievementId + ", at " + steps);
            // Goes through PlayGamesPlatform.Instance directly because the Social interface has no
            // step-based increment call.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, callback);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Debug.Log("ULeaderboardService: Unlocking achievement " + achievementId);
            PlayGamesPlatform.Instance.UnlockAchievement(achievementId, callback);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Debug.Log("ULeaderboardService: Loading achievements...");
            Social.LoadAchievements(callback);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Debug.Log("ULeaderboardService: Loading achievement descriptions...");
            Social.LoadAchievementDescriptions(callback);
        }

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }
    }
}
