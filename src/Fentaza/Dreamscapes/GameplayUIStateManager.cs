/*
 * Holds gameplay UI state shared by panels: which modal is open, and a back-button event that
 * panels subscribe to. It subscribes to the before and after game-state signals on initialize and
 * unsubscribes in LateDispose, though both handlers are empty.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class GameplayUIStateManager : IInitializable, ITickable, ILateDisposable
    {
        /// <summary>
        /// Panels read and write this to claim or release the single open modal slot.
        /// </summary>
        public GameModal currentModal { get; set; }
        public UnityEvent OnBackButtonEvent;

        [Inject] public GameStateBeforeSignal _gameStateBeforeSignal;
        [Inject] public GameStateSignal _gameStateAftereSignal;


        public void Initialize()
        {
            _gameStateBeforeSignal.Listen(OnGameStateBeforeSignal);
            _gameStateAftereSignal.Listen(OnGameStateAfterSignal);

            // Created here when not supplied, so OnBackButtonPressed and subscribers find an event
            // after Initialize.
            if (OnBackButtonEvent == null)
            {
                OnBackButtonEvent = new UnityEvent();
            }

            currentModal = GameModal.NONE;
        }

        public void Tick()
        {
        }

        public void LateDispose()
        {
            _gameStateBeforeSignal.Unlisten(OnGameStateBeforeSignal);
            _gameStateAftereSignal.Unlisten(OnGameStateAfterSignal);
        }

        private void OnGameStateBeforeSignal(GameState currentState, GameState newState)
        {
        }

        private void OnGameStateAfterSignal(GameState currentState)
        {
        }

        public void OnBackButtonPressed()
        {
            OnBackButtonEvent.Invoke();
        }
    }
}
