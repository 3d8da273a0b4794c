/*
 * Starts environment booster tutorial sequences when the UI moves to the generic loadout state.
 * Initialize subscribes to UI state changes and Dispose unsubscribes. On each GoToState change
 * that leaves the UI in Generic_Loadout, each configured sequence whose level requirement equals
 * the player's current level, and whose tutorial is not yet done, has its Id fired through the
 * trigger-sequence signal.
 */
using Dreamscapes;
using Fentaza.Dreamscapes;
using static Fentaza.Dreamscapes.EnvironmentTutorialSignals;
using Fentaza.Dreamscapes.Tutorial;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

public class EnvironmentBoosterTutorialListener : IInitializable, System.IDisposable
{
    [Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject] private PlayerTutorialDataMutator tutorialDataMutator;
    [InjectOptional] private SignalOnTriggerSequence signalOnTriggerSequence;
    [Inject] private UIModelStateChangedSignal uiModelStateChangedSignal;
    [Inject] private UIModel _uiModel;

    private readonly SceneSettings sceneSettings;

    public EnvironmentBoosterTutorialListener(SceneSettings sceneSettings)
    {
        this.sceneSettings = sceneSettings;
    }

    public void Initialize()
    {
        uiModelStateChangedSignal.Listen(HandleUIModelStateChanged);
    }

    public void Dispose()
    {
        uiModelStateChangedSignal.Unlisten(HandleUIModelStateChanged);
    }

    private void HandleUIModelStateChanged(EnumButtonBehavior buttonBehavior, EnumState newState)
    {
        if (buttonBehavior != EnumButtonBehavior.GoToState)
        {
            return;
        }

        // Tests the UI model's active state rather than the newState argument.
        if (_uiModel.activeState.Name != Fentaza.Dreamscapes.UI.EnumState.Generic_Loadout)
        {
            return;
        }

        //SignalOnTriggerSequence trigger Tutorial Step
        for (int i = 0; i < sceneSettings.environmentBoosterTutorialSequenceDatas.Length; i++)
        {
            //if level valid is current player level and sequence is not empty and tutorial is not done
            if (sceneSettings.environmentBoosterTutorialSequenceDatas[i].LevelRequirement == playerLevelProgressSystem.GetLevelValue())
            {
                // An entry at the current level with an empty Id is only logged and never fired.
                if (string.IsNullOrEmpty(sceneSettings.environmentBoosterTutorialSequenceDatas[i].Id))
                {
                    Debug.Log("Sequence id is empty or null");
                }
                else if (!tutorialDataMutator.IsTutorialDone(sceneSettings.environmentBoosterTutorialSequenceDatas[i].Id))
                {
                    signalOnTriggerSequence.Fire(sceneSettings.environmentBoosterTutorialSequenceDatas[i].Id);
                }
            }
        }
    }

    [System.Serializable]
    public class SceneSettings
    {
        /// <summary>
        /// Configured entries. Several can share a level, and each undone one at that level is
        /// fired.
        /// </summary>
        public EnvironmentTutorialSequenceData[] environmentBoosterTutorialSequenceDatas;
    }
}
