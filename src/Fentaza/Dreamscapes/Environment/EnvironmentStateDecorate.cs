/*
 * Runs the decorate mode for one quest's decoration objects. Activate gathers the objects,
 * remembers the first one's selected index, turns on their effects, hooks the decorate window's
 * preview events and the quest-added event, pushes the Decorate UI and moves the camera while that
 * UI is not clickable. Previewing applies an index to every object, and finishing either reverts,
 * charges coins, or opens the IAP shop and stays. A confirmed choice is saved and then either
 * returns to Default or, when quest-triggered, runs CoDecorate: post cutscene, particles, an
 * optional area-restored screen, then a dialogue whose closing returns to Default. Deactivate
 * removes the event hooks.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.UI.DataBinding;
using Dreamscapes.Dialogue;
using Dreamscapes.Quest;
using Dreamscapes.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentStateDecorate : EnvironmentState
    {
        private readonly SceneSettings sceneSettings;
        private readonly DecorationsManager decorationsManager;
        private readonly NewCinematicsController cinematicsController;
        private readonly ParticlesController particlesController;
        private readonly AsyncProcessor asyncProcessor;
        /// <summary>
        /// Empty by default; EnvironmentQuestController passes the finished quest's id, with
        /// isTriggeredByQuest true, when a Decorate goal finishes.
        /// </summary>
        private readonly string questId;
        private readonly bool isTriggeredByQuest;
        /// <summary>
        /// Set in Activate; the fx, preview, revert and particle methods loop over it, so they must
        /// not run before Activate.
        /// </summary>
        private DecorationObject[] decorationObjects;

        [Serializable]
        public class SceneSettings
        {
            [SerializeField]
            UIWindowBehaviour uiWindow;

            public UIWindowBehaviour UiWindow
            {
                get
                {
                    return uiWindow;
                }
            }
        }
        
        [Inject]
        DiContainer _container;
        
        [Inject]
        DecorationUtils decorationUtils;
        
        [Inject]
        Fentaza.Dreamscapes.UI.UIEvent uiEvent;

        [Inject]
        Fentaza.Dreamscapes.UI.UIModel uiModel;

        [Inject]
        global::Dreamscapes.Quest.QuestSystem questSystem;

        [Inject]
        global::Dreamscapes.Dialogue.DialogueSystem dialogueSystem;

        [Inject]
        global::Dreamscapes.UI.DialogueUIController dialogueUiController;

        [Inject]
        EnvironmentSignal.ChangeDecorationSignal changeDecorationSignal;

        [Inject]
        GlobalSignal.IAPWindowOpenedSignal iapWindowOpenedSignal;

        [Inject]
        EnvironmentTutorialSignals.SignalTriggerTutorialStep signalTriggerTutorialStep;

        [Inject]
        CloseDialogueSignal closeDialogueSignal;

        [Inject]
        EnvironmentSignal.DecorateStateBeginSignal onBeginSignal;

        [Inject]
        EnvironmentSignal.DecorateStateFinishSignal onFinishSignal;

        [Inject]
        BookKeepingDecorationData decorationData;

        [Inject]
        BookKeepingQuestData questData;

        [Inject]
        BookKeepingUiData uiData;

        [Inject]
        PlayerDataManager playerDataManager;

        [Inject]
        PlayerStateData playerStateData;

        [Inject]
        PlayerStateDataMutator playerStateDataMutator;

        [Inject]
        PlayerDecorationDataMutator playerDecorationDataMutator;

        /// <summary>
        /// Selected index of the first decoration object when Activate ran; it stays -1 only if the
        /// quest had no objects, and then the revert loop runs over nothing.
        /// </summary>
        int previousIndex = -1;

        /// <summary>
        /// Looked up in the container on each access rather than stored, so every use is a Resolve
        /// call.
        /// </summary>
        Fentaza.Dreamscapes.UI.DecorateWindowController decorateWindowController
        {
            get
            {
                return _container.Resolve<Fentaza.Dreamscapes.UI.DecorateWindowController>();
            }
        }

        public EnvironmentStateDecorate(
            EnvironmentStateHandler stateHandler, 
            SceneSettings sceneSettings,
            DecorationsManager decorationsManager,
            NewCinematicsController cinematicsController,
            ParticlesController particlesController,
            AsyncProcessor asyncProcessor,
            string questId = "",
            bool isTriggeredByQuest = false
        )
        : base(stateHandler)
        {
            this.sceneSettings = sceneSettings;
            this.decorationsManager = decorationsManager;
            this.cinematicsController = cinematicsController;
            this.particlesController = particlesController;
            this.asyncProcessor = asyncProcessor;
            this.questId = questId;
            this.isTriggeredByQuest = isTriggeredByQuest;
        }

        public override void Activate()
        {
            // The back button stays off during decorating until Deactivate or ShowDialogue turns
            // it back on.
            uiData.IsBackButtonEnabled = false;

            onBeginSignal.Fire(questId);
            
            signalTriggerTutorialStep.Fire("ENVIRONMENT_REDECORATE_1A");

            // A quest's decorating starts with its cutscene (SlateCutsceneManager loads it by quest).
            if (isTriggeredByQuest)
            {
                Cinematics.Manager.DecorateCinematicManager.CallPreCutscene(questId);
            }

            decorationObjects = decorationsManager.GetSceneObjectsByQuestId(questId);

            decorationUtils.SetDecorationObjectsActiveQuest(decorationObjects, questId);
            // Only the first object's index is kept. If it shows index 2, cancelling sets every
            // object back to 2, even objects that held a different index.
            if (decorationObjects.Length > 0)
            {
                previousIndex = decorationObjects[0].SelectedIndex;
            }

            ActivateDecorationFx(true);

            var questModel = decorationsManager.GetQuestModelById(questId);

            var currentIndex = playerDecorationDataMutator.GetDecorationIndex(questModel.QuestId);
            // Each += here has a matching -= in Deactivate, which the handler calls when it
            // switches away from this state.
            decorateWindowController.OnPreviewItemSelected += OnPreviewItemSelectedHandler;
            decorateWindowController.OnPreviewItemFinishSelection += OnPreviewItemFinishSelectionHandler;
            questSystem.onQuestAdded += OnQuestAdded;

            decorateWindowController.SetPreview(questModel, isTriggeredByQuest, currentIndex);
            
            Transform cinematicsTarget = null;
            // The camera goes to the quest model's fixed target position when the model overrides
            // the target; otherwise the target is derived from the decoration objects.
            if (questModel.IsOverrideCameraTarget)
            {
                cinematicsTarget = decorationUtils.CreateCinematicsTarget(questModel.CameraTargetPosition);
            } 
            else
            {
                cinematicsTarget = decorationUtils.CreateCinematicsTarget(decorationObjects);
            }

            ShowDecorateUi(true);

            // The window is pushed but stays unclickable until the 1f camera move finishes and its
            // callback re-enables it.
            ActivateUi(false);

            cinematicsController.MoveCameraTo(cinematicsTarget, 1f, ()=>
            {
                ActivateUi(true);
            });
        }

        public override void Deactivate()
        {
            uiData.IsBackButtonEnabled = true;

            onFinishSignal.Fire(questId);

            ActivateDecorationFx(false);

            decorateWindowController.OnPreviewItemSelected -= OnPreviewItemSelectedHandler;
            decorateWindowController.OnPreviewItemFinishSelection -= OnPreviewItemFinishSelectionHandler;
            questSystem.onQuestAdded -= OnQuestAdded;
        }

        void ActivateDecorationFx(bool isActive)
        {
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                decorationObjects[i].ActivateFx(isActive);
            }
        }

        void ActivateUi(bool val)
        {
            // GetComponentInParent searches the controller's own GameObject and then its parents;
            // if no CanvasGroup is found it returns null and the next line throws.
            var canvasGroup = decorateWindowController.GetComponentInParent<CanvasGroup>();
            canvasGroup.interactable = val;
        }

        /// <summary>
        /// Live preview: every decoration object takes the previewed index, with no purchase or
        /// save yet.
        /// </summary>
        void OnPreviewItemSelectedHandler(DecoratePreviewItemContext itemcontext)
        {
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                decorationObjects[i].SetSelectedIndex(itemcontext.Index);
            }
        }

        /// <summary>
        /// Outcomes: cancel reverts and returns to Default; an unpurchased item with enough coins
        /// is charged and proceeds; too few coins opens the IAP shop and returns early, leaving the
        /// Decorate UI, the preview and this state in place; an already purchased item proceeds
        /// without a charge.
        /// </summary>
        void OnPreviewItemFinishSelectionHandler(bool isConfirmed, DecoratePreviewItemContext selectedItemContext)
        {
            var isProceed = false;

            if (!isConfirmed)
            {
                RevertSceneObjectsChanges();
            } else if (!selectedItemContext.IsPurchased) { //index not purchased
                if (playerStateDataMutator.IsCoinEnough(selectedItemContext.Price))
                {
                    isProceed = true;
                    playerStateDataMutator.UseCoin(selectedItemContext.Price, AnalyticsConst.CoinUsageGoal.CHANGE_DECORATION);
                }
                else //not enough money
                {
                    iapWindowOpenedSignal.Fire(AnalyticsConst.IAPSource.CHANGE_DECORATION);
                    uiEvent.TriggerChangeActiveState(
                            EnumButtonBehavior.PushState,
                            EnumState.IAP_Shop,
                            new ModalStruct()
                    );
                    return;
                }
            } else { //index already purchased
                isProceed = true; 
            }

            // Reached both on cancel and on proceeding, so the Decorate UI is popped in both cases
            // before any state change.
            ShowDecorateUi(false);

            if (isProceed)
            {
                // PurchaseDecoration runs for already purchased items too. The index is then saved
                // and player data written before any state change or coroutine starts.
                playerDecorationDataMutator.PurchaseDecoration(selectedItemContext.Id, selectedItemContext.Index);
                playerDecorationDataMutator.SaveDecorationIndex(selectedItemContext.Id, selectedItemContext.Index);
                playerDataManager.SavePlayerData();

                if (isTriggeredByQuest)
                {
                    // The chosen index is recorded on the finished quest before the
                    // post-decoration sequence starts.
                    questData.finishedQuest.Decoration = selectedItemContext.Index;
                    // EnvironmentState is not a MonoBehaviour, so the coroutine runs through
                    // asyncProcessor and keeps going after this method returns.
                    asyncProcessor.StartCoroutine(CoDecorate());
                } else {
                    stateHandler.ChangeState(EnvironmentStates.Default);
                }
                // On the non-quest path, ChangeState has already deactivated this state, so the
                // decorate-finish signal fires before changeDecorationSignal.
                FireDecorationData(selectedItemContext);
            } else {
                stateHandler.ChangeState(EnvironmentStates.Default);
            }
        }

        /// <summary>
        /// The main canvas is hidden for the sequence and shown again after two waits of 1 second
        /// of scaled time, one on each side of the area-restored or dialogue step.
        /// </summary>
        IEnumerator CoDecorate()
        {
            uiEvent.TriggerSetMainCanvasVsibility(false);
            Cinematics.Manager.DecorateCinematicManager.CallPostCutscene(questId);
            
            PlayParticles();
            
            yield return new WaitForSeconds(1.0f);

            var decorationModel = decorationsManager.GetQuestModelById(questId);
            if (decorationModel.IsAreaRestored)
            {
                ShowAreaRestored();
            }
            else
            {
                ShowDialogue();
            }

            yield return new WaitForSeconds(1.0f);

            uiEvent.TriggerSetMainCanvasVsibility(true);
        }

        /// <summary>
        /// Pushes the area-restored screen and waits for its hide to finish. The handler ignores
        /// other hidden states, removes itself on the matching one, and then opens the dialogue.
        /// </summary>
        private void ShowAreaRestored()
        {
            uiEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PushState,
                    EnumState.MainMenu_AreaRestored,
                    new ModalStruct()
            );

            UIEventHandler.OnUiTransitionEvent onUiTransitionHideHandler = null;
            onUiTransitionHideHandler = delegate(UIState hiddenState) {
                if (hiddenState.Name == EnumState.MainMenu_AreaRestored)
                {
                    UIEventHandler.OnUiHideFinishedEvent -= onUiTransitionHideHandler;

                    ShowDialogue();
                }
            };
            UIEventHandler.OnUiHideFinishedEvent += onUiTransitionHideHandler;
        }

        void PlayParticles()
        {
            particlesController.PlayPresetParticles(decorationObjects);
            particlesController.PlaySceneParticles(questId);
        }

        /// <summary>
        /// Removes and re-adds the quest by the same id. OnQuestAdded is still subscribed at this
        /// point, so if AddQuest raises onQuestAdded, a dialogue opens for that quest with 0 as the
        /// second argument.
        /// </summary>
        void FinishQuest()
        {
            questSystem.RemoveQuest(questId);
            questSystem.AddQuest(questId);
        }

        void FireDecorationData(DecoratePreviewItemContext itemContext)
        {
            var quest = decorationsManager.GetQuestModelById(questId);
            decorationData.changeDecorationData = new ChangeDecorationData();
            decorationData.changeDecorationData.environmentId = itemContext.ItemName;
            decorationData.changeDecorationData.questId = itemContext.Id;
            decorationData.changeDecorationData.goal = quest.Goal;
            // Stored one-based: a chosen Index of 0 is reported as 1.
            decorationData.changeDecorationData.pickedDecorationIndex = itemContext.Index + 1;
            decorationData.changeDecorationData.coinUsed = itemContext.Price;

            changeDecorationSignal.Fire();
        }

        /// <summary>
        /// Push and pop must pair: Activate pushes Decorate, and the finish handler pops it except
        /// on the early IAP return.
        /// </summary>
        void ShowDecorateUi(bool isShow)
        {
            if (isShow)
            {
                uiEvent.TriggerChangeActiveState(
                        EnumButtonBehavior.PushState,
                        EnumState.Decorate,
                        new ModalStruct()
                );
            }
            else
            {
                uiEvent.TriggerChangeActiveState(
                        EnumButtonBehavior.PopState,
                        EnumState.None,
                        new ModalStruct()
                );
            }
        }

        /// <summary>
        /// Opens the quest dialogue with 1 as the second argument, finishes the quest, then waits
        /// for the close signal. The one-shot listener removes itself, ignores the signal's
        /// arguments and returns to Default.
        /// </summary>
        void ShowDialogue()
        {
            uiData.IsBackButtonEnabled = true;

            dialogueUiController.ShowDialogue(questId, 1);
            FinishQuest();

            Action<string, bool> onDialogueFinished = null;

            onDialogueFinished = (string a, bool b) => {
                closeDialogueSignal.Unlisten(onDialogueFinished);
                stateHandler.ChangeState(EnvironmentStates.Default);
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        /// <summary>
        /// Restores the index remembered in Activate on every object, undoing any preview.
        /// </summary>
        void RevertSceneObjectsChanges()
        {
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                decorationObjects[i].SetSelectedIndex(previousIndex);
            }
        }

        /// <summary>
        /// The questId parameter hides the field, so the dialogue shown is for the newly added
        /// quest.
        /// </summary>
        private void OnQuestAdded(string questId, global::Dreamscapes.Quest.Quest quest)
        {
            dialogueUiController.ShowDialogue(questId, 0);
        }
    }
}
