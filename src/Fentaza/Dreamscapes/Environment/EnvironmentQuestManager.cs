/*
 * Runs the sequence that follows a finished quest, starting from
 * QuestViewController.OnQuestFinished. It locks every UI canvas group and records the quest in
 * currentQuestId and currentQuest, which the later callbacks read. Dialogue goals go straight to
 * ShowDialogue. Other goals play quest cinematics first and then branch into the decorate, fix or
 * end-of-day flow, and each of these three flows reaches ShowDialogue. When that dialogue closes,
 * the close handler charges the quest's star cost, swaps the quest in the QuestSystem, unlocks the
 * canvases and clears IsFinishedQuestEventPlaying. The decorate and fix flows also register
 * listeners on questFinishSignal that reset landmark state and then remove themselves.
 */
using System;
using System.Collections;
using System.Linq;
using AdvancedInspector;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Com.LuisPedroFonseca.ProCamera2D;
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes;
using Dreamscapes.Dialogue;
using Dreamscapes.Quest;
using Dreamscapes.UI;
using I2.Loc;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentQuestManager : MonoBehaviour
    {
        [Inject]
        TapPlayerController tapPlayerController;

        [Inject]
        Fentaza.Dreamscapes.UI.DecorateWindow decorateWindow;

        [Inject]
        QuestSystem questSystem;
        
        [Inject]
        LifeSystem lifeSystem;
        
        [Inject]
        DialogueSystem dialogueSystem;

        [Inject]
        DialogueUIController dialogueUiController;

        [Inject]
        CloseDialogueSignal closeDialogueSignal;

        [Inject]
        LandmarksContainer landmarkContainer;

        [Inject]
        NewCinematicsController cinematicsController;

        [Inject]
        SlateCinematicsController slateCinematicsController;

        [Inject]
        NewTransitionsController transitionsController;

        [Inject]
        UIModel uiModel;

        [Inject]
        UIEvent uiEvent;

        [Inject]
        ChangeStateSignal changeStateSignal;

        /// <summary>
        /// Set true when a finished-quest sequence starts and false in the dialogue close handler.
        /// InteractableManager reads it to block long-tap decorating meanwhile.
        /// </summary>
        public bool IsFinishedQuestEventPlaying { get; set; }

        [Inspect, ReadOnly]
        string currentQuestId;

        Quest currentQuest;

        [Inject]
        private EnvironmentSignal.RewardDaySignal rewardDaySignal;

        [Inject]
        GlobalSignal.TutorialFinishedSignal tutorialFinishedSignal;
        
        [Inject]
        GlobalSignal.QuestFinishedSignal questFinishSignal;

        [Inject]
        AreaLockController areaLockManager;

        [Inject]
        PlayerStateData playerStateData;

        [Inject]
        PlayerStateDataMutator playerStateDataMutator;

        [Inject]
        PlayerBoosterDataMutator playerBoosterDataMutator;

        [Inject]
        PlayerQuestData playerQuestData;

        [Inject]
        BookKeepingDecorationData bookKeepingDecorationData;

        [Inject]
        BookKeepingQuestData bookKeepingQuestData;

        void OnEnable()
        {
            QuestViewController.OnQuestFinished += OnQuestFinished;
        }

        void OnDisable()
        {
            QuestViewController.OnQuestFinished -= OnQuestFinished;
        }

        void Start()
        {
            // At player level 1, camera pan/zoom and the tap controller are switched off. This
            // class never switches them back on.
            if (playerStateData.level.Value == 1)
            {
                ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>().enabled = false;
                tapPlayerController.enabled = false;
            }
        }

        void OnQuestFinished(string questId)
        {
            // These canvas groups stay non-interactable until the close handler in ShowDialogue
            // sets them back.
            for (int i = 0; i < uiModel.canvasGroup.Length; i++)
            {
                uiModel.canvasGroup[i].interactable = false;
            }

            IsFinishedQuestEventPlaying = true;

            Debug.Log("OnQuestFinished: " + questId);

            currentQuestId = questId;

            Quest quest = questSystem.GetQuest(questId);
            currentQuest = quest;
            
            if (quest.Goal == Quest.GoalType.EndDay)
            {
                // End-of-day rewards are granted right away, before any cinematics: 250 coins, one
                // rainbow booster and a full life refill.
                playerStateDataMutator.AddCoin(250, AnalyticsConst.CoinSource.COMPLETE_DAY);
                playerBoosterDataMutator.AddBoosterAmount(BoosterType.RAINBOW,1);
                lifeSystem.ReplenishLife();

                // The day is read from the quest id. For example, "A3-2" splits on '-' to "A3",
                // and dropping "A" leaves 3. int.Parse throws if the id does not follow this
                // shape. Only day 1 fires the tutorial signal.
                int day = int.Parse(questId.Split('-')[0].Replace("A", string.Empty));
                if (day == 1)
                {
                    tutorialFinishedSignal.Fire("COMPLETE_DAY", AnalyticsConst.TutorialResult.YES);
                }
            }

            if (quest.Goal == Quest.GoalType.Dialogue)
            {
                ShowDialogue();
            }
            else
            {
                Debug.Log("Play Quest Cinematics: " + currentQuestId);
                cinematicsController.PlayQuestCinematics(quest, () =>
                {
                    // The switch has no default, so a goal other than these three gets its
                    // cinematics and no follow-up step.
                    switch (quest.Goal)
                    {
                        case Quest.GoalType.Decorate:
                            Decorate(quest);
                            break;
                        case Quest.GoalType.Fix:
                            Fix(quest);
                            break;
                        case Quest.GoalType.EndDay:
                            EndDay();
                            break;
                    }
                });
            }
        }

        void Decorate(Quest quest)
        {
            uiEvent.TriggerSetMainCanvasVsibility(false);

            LandmarkBehaviour landmark = landmarkContainer.GetLandmark(quest.LandmarkId);
            landmarkContainer.SetLandmarkKey(quest.LandmarkId, quest.questId, true);
            decorateWindow.Show();
            decorateWindow.SetPreview(landmark, quest.LandmarkId, true);
            decorateWindow.ButtonCancel.gameObject.SetActive(false);
            // TakeWhile checks the id on each click. Once currentQuestId has changed, the next
            // click ends the subscription instead of opening dialogue again.
            decorateWindow.ButtonConfirm.OnClickAsObservable().TakeWhile(_ => currentQuestId == quest.questId).Subscribe(
                _ =>
                {
                    ShowDialogue();
                });

            questFinishSignal.Listen(OnQuestDecorateFinish);
        }

        void OnQuestDecorateFinish()
        {
            // The quest is looked up from the book-keeping record of the finished quest, not from
            // the quest captured when the listener was added.
            Quest quest = questSystem.GetQuest(bookKeepingQuestData.finishedQuest.Id);
            LandmarkBehaviour landmark = landmarkContainer.GetLandmark(quest.LandmarkId);
            landmarkContainer.SetLandmarkKey(quest.LandmarkId, quest.questId, false);
            landmark.SelectKey(currentQuestId, false);
            // Applies the decoration the player picked, then removes the listener so it runs once
            // per Decorate call.
            landmark.SetLevel(bookKeepingDecorationData.changeDecorationData.pickedDecorationIndex, false, false);
            questFinishSignal.Unlisten(OnQuestDecorateFinish);
        }

        void Fix(Quest quest)
        {
            LandmarkBehaviour landmark = landmarkContainer.GetLandmark(quest.LandmarkId);
            landmarkContainer.SetLandmarkKey(quest.LandmarkId, quest.questId, true);
            landmark.SelectKey(currentQuestId, true);
            landmark.SetLevel(1, true, true);

            ShowDialogue();
            questFinishSignal.Listen(OnQuestFixFinish);
        }

        void OnQuestFixFinish()
        {
            Quest quest = questSystem.GetQuest(bookKeepingQuestData.finishedQuest.Id);
            LandmarkBehaviour landmark = landmarkContainer.GetLandmark(quest.LandmarkId);
            landmarkContainer.SetLandmarkKey(quest.LandmarkId, quest.questId, false);
            landmark.SelectKey(currentQuestId, false);
            landmark.SetLevel(1, false, false);
            questFinishSignal.Unlisten(OnQuestFixFinish);
        }

        void EndDay()
        {
            uiEvent.TriggerSetMainCanvasVsibility(false);
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Empty);
            Debug.Log("On Fade Out Start");
            transitionsController.Exit(OnFadeOutFinished);
        }

        void OnFadeOutFinished()
        {
            Debug.Log("On Fade Out Finished");
            uiEvent.TriggerSetMainCanvasVsibility(true);
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_DayComplete);
            // The delegate is declared as null first so the lambda can refer to itself when
            // unlistening.
            Action<EnumButtonBehavior, EnumState> onChangeStateSignal = null;
            onChangeStateSignal = (enumButtonBehaviour, enumState) =>
            {
                uiEvent.TriggerSetMainCanvasVsibility(false);
                // The listener removes itself on the first state change of any kind. The fade-in
                // starts only if that state is MainMenu.
                changeStateSignal.Unlisten(onChangeStateSignal);

                if (enumState == EnumState.MainMenu)
                {
                    Debug.Log("On Fade In Start");
                    transitionsController.Enter(OnFadeInFinished);
                }
            };

            changeStateSignal.Listen(onChangeStateSignal);
        }

        void OnFadeInFinished()
        {
            Debug.Log("On Fade In Finished");
            uiEvent.TriggerSetMainCanvasVsibility(true);

            ShowDialogue();

            // The area check uses the previous quest id stored in player data rather than
            // currentQuestId. When that quest restored its area, progress goes up by one and the
            // area at the new progress value is unlocked.
            string prevQuestId = playerQuestData.previousQuestId.Value;
            Quest quest = questSystem.GetQuest(prevQuestId);

            if (quest.IsAreaRestored)
            {
                playerStateDataMutator.AddAreaProgress(1);
                areaLockManager.UnlockArea(playerStateData.currentAreaProgress.Value, true, true);
            }
        }

        void ShowDialogue()
        {
            // Shows dialogue index 0 of the current quest, then the id the DialogueSystem returns
            // as coming after it.
            dialogueUiController.ShowDialogue(currentQuestId, 0);
            dialogueUiController.ShowDialogue(dialogueSystem.GetNextDialogueId(currentQuestId, 0));

            Action<string, bool> onDialogueFinished = null;
            onDialogueFinished = (_, __) =>
            {
                // The quest is fetched while currentQuestId still holds the id, because the id is
                // cleared a few lines below but the quest is still needed for the area-restored
                // check.
                Quest quest = questSystem.GetQuest(currentQuestId);

                closeDialogueSignal.Unlisten(onDialogueFinished);

                // The cost is charged by adding a negative star amount. The removal and re-add
                // must run before currentQuestId is emptied, since both read it.
                playerStateDataMutator.AddStar(-currentQuest.Cost);
                
                questSystem.RemoveQuest(currentQuest);
                questSystem.AddQuest(currentQuestId);
                currentQuestId = String.Empty;

                // Any cinematics still playing are stopped, and their targets and camera targets
                // are cleared.
                if (cinematicsController.Cinematics.IsPlaying)
                {
                    cinematicsController.Cinematics.Stop();
                    cinematicsController.Cinematics.CinematicTargets.Clear();
                    cinematicsController.Cinematics.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
                }

                if (quest.IsAreaRestored)
                {
                    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_AreaRestored);
                }
                uiEvent.TriggerSetMainCanvasVsibility(true);
                for (int i = 0; i < uiModel.canvasGroup.Length; i++)
                {
                    uiModel.canvasGroup[i].interactable = true;
                }

                IsFinishedQuestEventPlaying = false;
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        /// <summary>
        /// Hides the main canvas, waits waitTime seconds (1 by default) and runs the enter
        /// transition. When the transition completes, it shows the canvas again and pushes the
        /// day-complete menu state.
        /// </summary>
        IEnumerator TransitionEnter(float waitTime = 1)
        {
            uiEvent.TriggerSetMainCanvasVsibility(false);
            yield return new WaitForSeconds(waitTime);
            transitionsController.Enter(() =>
            {
                uiEvent.TriggerSetMainCanvasVsibility(true);
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_DayComplete);
            });
        }
    }
}
