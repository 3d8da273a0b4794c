/*
 * Activate subscribes to the UI-change and decorate-edit signals, then builds and shows edit
 * buttons from the quest system's finished quest ids. Deactivate unsubscribes, hides the buttons
 * and fires the cutscene-begin event. DataSettings holds the prefabs and the pool manager behind
 * read-only properties.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Environment state for re-editing finished decorations. It shows one edit button per finished
    /// decorate quest and moves to Decorate when one is pressed.
    /// </summary>
    public class EnvironmentStateDecorateEdit : EnvironmentState
    {
        [Inject] private ChangeStateSignal uiChangeStateSignal;
        [Inject] private Fentaza.Dreamscapes.UI.UIModel uiModel;
        [Inject] private UI.DecorateEditViewModel decorateEditViewModel;
        
        [Inject] private global::Dreamscapes.Quest.QuestSystem questSystem;
        [Inject] private EnvironmentSignal.DecorateEditSignal decorateEditSignal;

        public EnvironmentStateDecorateEdit(EnvironmentStateHandler stateHandler) : base(stateHandler)
        {
        }

        public override void Activate()
        {
            uiChangeStateSignal.Listen(OnUiChangeState);
            decorateEditSignal.Listen(OnDecorate);
            ActivateViewModel(true);
        }

        public override void Deactivate()
        {
            uiChangeStateSignal.Unlisten(OnUiChangeState);
            decorateEditSignal.Unlisten(OnDecorate);
            ActivateViewModel(false);

            // Cutscene begin is fired with true on every exit from this state, whatever state
            // comes next.
            Cinematics.Manager.SlateCutsceneEvent.Fire_CutsceneBegin(true);
        }

        private void ActivateViewModel(bool isActivate)
        {
            if (isActivate)
            {
                // Scan adds buttons only for ids that have none yet, so buttons from earlier
                // activations are reused. Show then reveals all of them.
                var questIds = questSystem.GetFinishedQuestIds().ToStringArray();
                decorateEditViewModel.Scan(questIds);
                decorateEditViewModel.Show();
            }
            else
            {
                decorateEditViewModel.Hide();
            }
        }

        private void OnUiChangeState(Fentaza.Dreamscapes.UI.EnumButtonBehavior enumButtonBehaviour, Fentaza.Dreamscapes.UI.EnumState enumState)
        {
            switch (enumButtonBehaviour)
            {
                case Fentaza.Dreamscapes.UI.EnumButtonBehavior.PopState:
                    // Only PopState is handled. The state returns to Default when the previous UI
                    // state was DecorateEdit or None.
                    if (uiModel.prevState.Name == Fentaza.Dreamscapes.UI.EnumState.DecorateEdit || uiModel.prevState.Name == Fentaza.Dreamscapes.UI.EnumState.None)
                    {
                        stateHandler.ChangeState(EnvironmentStates.Default);
                    }
                    break;
            }
        }

        private void OnDecorate(string id)
        {
            // The quest id carried by the signal is passed along as the argument for the Decorate
            // state.
            stateHandler.ChangeState(EnvironmentStates.Decorate, id);
        }

        [System.Serializable]
        public class DataSettings
        {
            [SerializeField, DontAllowSceneObject] Fentaza.Dreamscapes.Environment.UI.DecorateEditViewModel decorateEditViewModelPrefab;
            [SerializeField, DontAllowSceneObject] Fentaza.Dreamscapes.Environment.UI.DecorateEditButton editButtonPrefab;
            /// <summary>
            /// FormerlySerializedAs keeps values that were saved under the capitalised field name.
            /// </summary>
            [SerializeField, DontAllowSceneObject, FormerlySerializedAs("EnvironmentPoolManager")] DynamicPoolManager environmentPoolManager;

            public UI.DecorateEditButton EditButtonPrefab {
                get { 
                    return editButtonPrefab;
                }
            }

            public DynamicPoolManager EnvironmentPoolManager
            {
                get
                {
                    return environmentPoolManager;
                }
            }

            public UI.DecorateEditViewModel DecorateEditViewModelPrefab
            {
                get
                {
                    return decorateEditViewModelPrefab;
                }
            }
        }
    }
}
