/*
 * Runs the registered post-start systems one after another once the game enters ON_AFTER_START,
 * then starts play. Systems add themselves through RegisterPostStartSystem. On the state signal, a
 * coroutine runs each system's ExecuteSystem in registration order. Only after the last one does
 * StartPlay switch to ON_ANIMATION, change the background music and possibly push the how-to-play
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes.UI;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class MatchThreePostStartManager : Zenject.IInitializable, IDisposable
    {
        [Zenject.Inject] private GameStateSignal gameStateSignal;
        [Zenject.Inject] private GameController _gameController;
        [Zenject.Inject] private Fentaza.Dreamscapes.UI.UIEvent _uiEvent;
        [Zenject.Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
        [Zenject.Inject] private CoroutineManager coroutineManager;
        
        private List<MatchThreePostStartBaseSystem> postStartSystems;
        
        public void Initialize()
        {
            // Registration writes to this list, so this manager must be initialized before any
            // system registers.
            postStartSystems = new List<MatchThreePostStartBaseSystem>();
            
            gameStateSignal.Listen(HandleGameStateChanged);
        }

        public void Dispose()
        {
            gameStateSignal.Unlisten(HandleGameStateChanged);
        }
        
        public void RegisterPostStartSystem(MatchThreePostStartBaseSystem sys) {
            // Duplicates are ignored, so a system runs at most once per pass.
            if (!postStartSystems.Contains(sys)) {
                postStartSystems.Add(sys);
            }
        }

        public void RemovePostStartSystem(MatchThreePostStartBaseSystem sys) {
            if (postStartSystems.Contains(sys)) {
                postStartSystems.Remove(sys);
            }
        }
        
        private void HandleGameStateChanged(GameState gameState) {
            if (gameState == GameState.ON_AFTER_START) {
                OnAfterStart();
            }
        }
        
        private void OnAfterStart() {
            coroutineManager.StartCoroutine(ExecutePostStartSystems());
        }

        private IEnumerator ExecutePostStartSystems() {
            // The count is read once, so systems registered after the run starts wait for the next
            // ON_AFTER_START.
            int postStartCount = postStartSystems.Count;
            for(int i = 0; i<postStartCount; i++) {
                // Yielding the nested enumerator holds this loop until that system's ExecuteSystem
                // ends.
                yield return postStartSystems[i].ExecuteSystem();
            }
            StartPlay();
        }

        private void StartPlay() {
            _gameController.ChangeGameState(GameState.ON_ANIMATION);
            
            Audio.AudioControlManager.Instance.bgmManager.TransitionToMatchThree();
            
            // Shows how-to-play only when there is no level tutorial. Pushed, as the window pauses the
            // game on a push and resumes it when popped.
            if (bookKeepingMatchThreeData.hasUnseenEntityTutorial && !bookKeepingMatchThreeData.hasLevelTutorial) {
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MatchThree_HowToPlay);
            }
        }
        
    }
}
