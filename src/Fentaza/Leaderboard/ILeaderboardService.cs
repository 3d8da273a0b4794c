/*
 * Contract for score boards and achievements: sign in, report or load scores and achievements, and
 * open the matching UI. Results arrive through Action callbacks, either as a success flag or as
 * arrays of UnityEngine.SocialPlatforms types.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace Fentaza.Leaderboard
{
    public interface ILeaderboardService
    {
        void SignIn(Action<bool> callback);

        void SignOut();

        void ReportScore(string boardId, long score, Action<bool> callback);

        void LoadScores(string boardId, Action<IScore[]> callback);

        void ShowLeaderboardUI();

        /// <summary>
        /// Advances an achievement by whole steps, unlike ReportProgress, which takes a double.
        /// </summary>
        void IncrementalAchievement(string achievementId, int steps, Action<bool> callback);

        void ReportProgress(string achievementId, double progress, Action<bool> callback);

        void UnlockAchievement(string achievementId, Action<bool> callback);
        
        void LoadAchievements(Action<IAchievement[]> callback);

        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);

        void ShowAchievementsUI();
    }
}
