/*
 * Defines the abstract MonoBehaviour contract for a leaderboard and achievements backend. A
 * concrete subclass sits on a prefab, and TTLeaderboard calls Init on it and then forwards every
 * call. Subclasses set IsInitialized and IsSignedIn themselves.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Fentaza.Leaderboard
{
    public abstract class LeaderboardBase : MonoBehaviour
    {
        public bool IsInitialized { get; protected set; }
        public bool IsSignedIn { get; protected set; }
        /// <summary>
        /// Inner service that does the platform work; it stays null until a subclass's Init assigns
        /// it.
        /// </summary>
        protected ILeaderboardService _leaderboardService;

        public abstract void Init();
        public abstract void SignIn(Action<bool> callback);
        public abstract void SignOut();
        public abstract void ReportScore(string boardId, long score, Action<bool> callback);
        public abstract void LoadScores(string boardId, Action<IScore[]> callback);
        public abstract void ShowLeaderboardUI();
        public abstract void IncrementalAchievement(string achievementId, int steps, Action<bool> callback);
        public abstract void UnlockAchievement(string achievementId, Action<bool> callback);
        public abstract void ReportProgress(string achievementId, double progress, Action<bool> callback);
        public abstract void LoadAchievements(Action<IAchievement[]> callback);
        public abstract void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        public abstract void ShowAchievementsUI();
    }
}
