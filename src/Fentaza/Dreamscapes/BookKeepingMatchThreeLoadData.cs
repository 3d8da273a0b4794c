/*
 * Holds the data for the next match-three session: level content, starting boosters, the challenge
 * state id, the loadout and the scene to return to. It fills these from the play-match-three
 * signal, which it listens to between Initialize and Dispose. It records the origin scene only
 * when the player starts from outside a match-three scene.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Data that is responsible for loading Match Three.
    /// </summary>
    public class BookKeepingMatchThreeLoadData : IInitializable, System.IDisposable
    {
        [Inject] private PlayerPlayMatchThreeSignal playMatchThreeSignal;

        public BookKeepingMatchThreeLoadData()
        { 
            // Starting from Reset gives a null level and null boosters, plus the default origin
            // scene, before any signal arrives.
            Reset();
        }

        public LevelContentData levelContentData;
        public List<BoosterData> initBoosters;
        public string currentStateId;
        public string originScene;
        public LoadoutData currentLoadoutData;

        /// <summary>
        /// An empty or null state id marks a normal level. Any other id selects a periodic
        /// challenge state, the same convention PlayerLevelProgressSystem uses.
        /// </summary>
        public bool IsCurrentStateNormalLevel
        {
            get { return string.IsNullOrEmpty(currentStateId); }
        }

        public void Initialize()
        {
            playMatchThreeSignal.Listen(HandlePlayMatchThree);
        }

        public void Dispose()
        {
            playMatchThreeSignal.Unlisten(HandlePlayMatchThree);
        }

        private void HandlePlayMatchThree(LevelContentData levelContent, List<BoosterData> boosters, string stateId)
        {
            var newActiveSceneName = SceneManager.GetActiveScene().name;

            // Playing again from inside a match-three scene keeps the earlier origin instead of
            // recording the match-three scene itself.
            if (!SceneLoaderWrapper.IsMatchThreeScene(newActiveSceneName))
            {
                SetOriginSceneName(newActiveSceneName);
            }

            levelContentData = levelContent;
            initBoosters = boosters;
            currentStateId = stateId;
        }

        /// <summary>
        /// currentStateId and currentLoadoutData are not cleared here.
        /// </summary>
        public void Reset()
        {
            levelContentData = null;
            initBoosters = null;
            SetOriginSceneName("04-Environment");
        }

        public void SetOriginSceneName(string sceneName)
        {
            // A loading scene name is ignored and the previous origin is kept. Any unrecognized
            // name falls back to 04-Environment.
            if (SceneLoaderWrapper.IsLoadingScene(sceneName))
                return;

            if (SceneLoaderWrapper.IsSceneRecognized(sceneName, true))
            {
                originScene = sceneName;
            }
            else
            {
                originScene = "04-Environment";
            }
        }
    }
}
