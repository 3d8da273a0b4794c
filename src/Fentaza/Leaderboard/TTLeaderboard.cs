/*
 * Singleton façade over one LeaderboardBase component. In Awake it instantiates leaderboardPrefab,
 * keeps that object alive across scene loads, takes its LeaderboardBase and calls Init. Every
 * public method then forwards its arguments unchanged to that component. The component decides
 * whether to invoke callbacks, which default to null, and whether to refuse calls made before
 * sign-in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Fentaza.Leaderboard
{
    /// <summary>
    /// Leaderboard Service.
    /// 
    /// How to use it:
    /// 
    /// 1. TTLeaderboard.Instance.SignIn()
    /// to Sign In to the service
    /// 
    /// 2. TTLeaderboard.Instance.ReportScore(boardName, score)
    /// to report score to the leaderboard service.
    /// 
    /// 3. TTLeaderboard.Instance.ShowLeaderboardUI()
    /// to show leaderboard from the service
    /// </summary>
    public class TTLeaderboard : Singleton<TTLeaderboard>
    {
        /// <summary>
        /// Reads the component's flag on each access, so it turns true only once a SignIn callback
        /// has reported success.
        /// </summary>
        public bool IsSignedIn { get { return _leaderboardService.IsSignedIn; } }
        public GameObject leaderboardPrefab;
        private LeaderboardBase _leaderboardService;

        /// <summary>
        /// A protected constructor keeps callers from creating the façade with new.
        /// </summary>
        protected TTLeaderboard()
        {
        }

        private void Awake()
        {
            Debug.Log("TTLeaderboard: Instantiating leaderboards");
            // leaderboardPrefab must be assigned in the inspector and must carry a LeaderboardBase
            // component. Otherwise GetComponent returns null and the Init call below throws.
            GameObject service = Instantiate(leaderboardPrefab) as GameObject;
            // The service object is kept separately from this singleton's own GameObject, so it
            // survives scene changes on its own.
            DontDestroyOnLoad(service);
            _leaderboardService = service.GetComponent<LeaderboardBase>();
            _leaderboardService.Init();
        }

        public void SignIn(Action<bool> callback = null)
        {
            _leaderboardService.SignIn(callback);
        }

        public void SignOut()
        {
            _leaderboardService.SignOut();
        }

        public void ReportScore(string boardId, long score, Action<bool> callback = null)
        {
            _leaderboardService.ReportScore(boardId, score, callback);
        }

        public void LoadScores(string boardId, Action<IScore[]> callback = null)
        {
            _leaderboardService.LoadScores(boardId, callback);
        }

        public void ShowLeaderboardUI()
        {
            _leaderboardService.ShowLeaderboardUI();
        }

        public void IncrementalAchievement(string achievementId, int steps, Action<bool> callback = null)
        {
            _leaderboardService.IncrementalAchievement(achievementId, steps, callback);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback = null)
        {
            _leaderboardService.UnlockAchievement(achievementId, callback);
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback = null)
        {
            _leaderboardService.ReportProgress(achievementId, progress, callback);
        }

        /// <summary>
        /// Unlike the other forwarding methods, this callback has no default and must be passed.
        /// </summary>
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            _leaderboardService.LoadAchievements(callback);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback = null)
        {
            _leaderboardService.LoadAchievementDescriptions(callback);
        }

        public void ShowAchievementsUI()
        {
            _leaderboardService.ShowAchievementsUI();
        }
    }
}
