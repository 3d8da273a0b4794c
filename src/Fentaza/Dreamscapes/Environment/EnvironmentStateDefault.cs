/*
 * Activate starts four collaborators, and both Deactivate and Dispose stop the same four, so
 * leaving free roam and shutting down tear down alike. EnvironmentQuestController listens only
 * between Start and Stop, so any ChangeState away from Default also ends quest-finish handling
 * until a new Default state activates.
 */
using System;
using Dreamscapes.UI;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Free-roam mode. Player movement, interactables, quest-finish listening and the switch to
    /// decorate-edit mode run only while this state is active.
    /// </summary>
    public class EnvironmentStateDefault : EnvironmentState
    {
        readonly EnvironmentQuestController questController;
        readonly InteractableController interactableController;
        readonly PlayerMovementController playerMovementController;
        readonly DecorationsManager decorationsManager;

        [Inject]
        DecorateEditController decorateEditController;

        public EnvironmentStateDefault(
            EnvironmentStateHandler stateHandler,
            EnvironmentQuestController questController,
            InteractableController interactableController,
            PlayerMovementController playerMovementController,
            DecorationsManager decorationsManager
        ) 
        :base(stateHandler) 
        {
            this.questController = questController;
            this.interactableController = interactableController;
            this.playerMovementController = playerMovementController;
            this.decorationsManager = decorationsManager;
        }
        
        public override void Activate()
        {
            questController.Start();
            // Interactables activate before movement here, while teardown stops movement first.
            interactableController.Activate();
            playerMovementController.Activate();
            decorateEditController.Activate();
        }

        public override void Deactivate()
        {
            questController.Stop();
            playerMovementController.Deactivate();
            interactableController.Deactivate();
            decorateEditController.Deactivate();
        }

        /// <summary>
        /// EnvironmentStateHandler calls Dispose on whatever state is current at shutdown, without
        /// Deactivate, so this repeats the Deactivate body.
        /// </summary>
        public override void Dispose()
        {
            questController.Stop();
            playerMovementController.Deactivate();
            interactableController.Deactivate();
            decorateEditController.Deactivate();
        }
    }
}
