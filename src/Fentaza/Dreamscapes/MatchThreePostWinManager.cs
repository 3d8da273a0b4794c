/*
 * Sequences the post-win steps and returns to the environment when they are done. Steps register
 * into a list, which gets OnWin on every win end signal, and into a queue. ExecuteNextSystem
 * drains the queue front to back and starts one step at a time as a coroutine.
 * BackToEnvironmentAfterWin quits match three only when no step is running and none is left.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class MatchThreePostWinManager : Zenject.IInitializable, IDisposable
    {
        [Zenject.Inject] private CoroutineManager coroutineManager;
        
        [Zenject.Inject] private Fentaza.Dreamscapes.MatchThreeSignal.EndPlaySignal endPlaySignal;
        
        [Zenject.Inject] private QuitSystem _quitSystem;
        
        protected List<MatchThreePostWinBaseSystem> postWinSystemQueue;
        protected List<MatchThreePostWinBaseSystem> postWinSystemList;
        protected MatchThreePostWinBaseSystem currPostWinSystem;
        /// <summary>
        /// True when no step has been started yet.
        /// </summary>
        public bool IsCurrSystemFinished => currPostWinSystem != null ? currPostWinSystem.isFinished : true;
        
        public void Initialize() {
            postWinSystemQueue = new List<MatchThreePostWinBaseSystem>();
            postWinSystemList = new List<MatchThreePostWinBaseSystem>();
            endPlaySignal.Listen(HandleEndPlaySignal);
        }
        
        public void Dispose()
        {
            endPlaySignal.Unlisten(HandleEndPlaySignal);
        }
        
        private void HandleEndPlaySignal(MatchThreeSignal.EndPlaySignal.EndPlaySource endPlaySource) {
            if (endPlaySource == MatchThreeSignal.EndPlaySignal.EndPlaySource.WIN) {
                int postWinSystemCount = postWinSystemList.Count;
                for (int i = 0; i < postWinSystemCount; i++) {
                    postWinSystemList[i].OnWin();
                }
            }
        }
        
        public bool ExecuteNextSystem() { 
            // A step is still running, so nothing new starts and the caller is told to wait.
            if(currPostWinSystem != null && !currPostWinSystem.isFinished) { return true; }
            if(postWinSystemQueue.Count > 0) {
                MatchThreePostWinBaseSystem winSystem = null;
                // Skips null entries at the front; each popped step leaves the queue and is not
                // run again.
                while (winSystem == null && postWinSystemQueue.Count > 0) {
                    winSystem = postWinSystemQueue[0];
                    postWinSystemQueue.RemoveAt(0);
                }
                if (winSystem != null) {
                    currPostWinSystem = winSystem;
                    coroutineManager.StartCoroutine(winSystem.ExecuteSystem());
                    return true;
                }
            }
            return false;
        }
        
        public void RegisterPostWinSystemToQueue(MatchThreePostWinBaseSystem postWinSystem) {
            postWinSystemQueue.Add(postWinSystem);
        }

        public void RegisterPostWinSystemToList(MatchThreePostWinBaseSystem postWinSystem) {
            postWinSystemList.Add(postWinSystem);
        }
        
        public bool BackToEnvironmentAfterWin() {
            // Example with queue [A, B]: calls start A, wait while A runs, start B, and only after
            // B finishes quit and return true.
            if(ExecuteNextSystem()) { return false; }
            _quitSystem.QuitFromMatchThree();
            return true;
        }
    }
}
