/*
 * Wraps a ULeaderboardService and guards each call with its own IsSignedIn flag. Init builds the
 * service once. SignIn sets the flag only on a true result and then passes that result on, and
 * SignOut clears the flag. While the flag is false, every other method logs a warning and stops.
 * Methods with a callback answer it at once, false for the bool callbacks and null for the array
 * loads, while the two UI methods just return.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Fentaza.Leaderboard
{
    public class ULeaderboard : LeaderboardBase
    {
        public override void Init()
        {
            // Guard so a repeated Init does not build a second service, whose constructor would
            // rerun Play Games setup.
            if (!IsInitialized)
            {
                _leaderboardService = new ULeaderboardService();
                IsInitialized = true;
            }
        }

        public override void SignIn(Action<bool> callback)
        {
            _leaderboardService.SignIn((result) =>
            {
                // A false result leaves the flag as it was, so a failed retry after an earlier
                // success still counts as signed in.
                if (result)
                    IsSignedIn = true;
                if (callback != null)
                    callback(result);
            });
        }

        public override void SignOut()
        {
            _leaderboardService.SignOut();
            // Cleared after the service sign-out call whatever that call does.
            IsSignedIn = false;
        }

        public override void ReportScore(string boardId, long score, Action<bool> callback)
        {
            // When signed out, failure is reported synchronously through the callback and the
            // service is never reached.
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(false);
                return;
            }
            _leaderboardService.ReportScore(boardId, score, callback);
        }

        public override void LoadScores(string boardId, Action<IScore[]> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                // Load methods answer with null rather than an empty array, so callers must check
                // for null.
                if (callback != null)
                    callback(null);
                return;
            }
            _leaderboardService.LoadScores(boardId, callback);
        }

        public override void ShowLeaderboardUI()
        {
            // The UI methods have no callback, so outside a session the warning is the only
            // effect.
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                return;
            }
            _leaderboardService.ShowLeaderboardUI();
        }

        public override void IncrementalAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(false);
                return;
            }
            _leaderboardService.IncrementalAchievement(achievementId, steps, callback);
        }

        public override void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(false);
                return;
            }
            _leaderboardService.UnlockAchievement(achievementId, callback);
        }

        public override void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(false);
                return;
            }
            _leaderboardService.ReportProgress(achievementId, progress, callback);
        }

        public override void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(null);
                return;
            }
            _leaderboardService.LoadAchievements(callback);
        }

        public override void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                if (callback != null)
                    callback(null);
                return;
            }
            _leaderboardService.LoadAchievementDescriptions(callback);
        }

        public override void ShowAchievementsUI()
        {
            if (IsSignedIn == false)
            {
                Debug.LogWarning("ULeaderboard: Please sign in to Leaderboard service first");
                return;
            }
            _leaderboardService.ShowAchievementsUI();
        }
    }
}
