/*
 * Three environment-layer classes share this file. EnvironmentStateFirstInit shows two opening
 * dialogues and, once the second closes, loads the loading screen. EnvironmentStateFix runs one
 * quest's repair sequence: camera move, decoration change, particles, then a chain of dialogues in
 * which each step is started by a one-shot close-signal listener that removes itself. At the end
 * it re-adds the quest and returns the handler to the Default state. EnvironmentTutorialController
 * subscribes to tutorial signals when the player's level has a sequence, queues that sequence's
 * steps and advances one step per matching trigger. The fix state and the tutorial controller both
 * toggle the shared back-button flag on the bookkeeping UI data.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes.Quest;
using Dreamscapes.UI;
using RSG;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Tutorial;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Linq;
using DG.Tweening;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Shows two opening dialogues when activated. Once the second one closes, it stops listening
    /// and loads the loading screen for the current level with an empty booster list.
    /// </summary>
    public class EnvironmentStateFirstInit : EnvironmentState
    {
        [Inject] private DialogueUIController dialogueUiController;
        [Inject] private ZenjectSceneLoader sceneLoader;
        /// <summary>
        /// Optional binding, so it can stay null when no LevelData is bound; it is passed to the
        /// loading screen unchanged.
        /// </summary>
        [InjectOptional] private LevelData currentLevelData;
        [Inject] private CloseDialogueSignal onDialogueClosed;
        [Inject] private AsyncProcessor asyncProcessor;
        
        public EnvironmentStateFirstInit(EnvironmentStateHandler stateHandler) : base(stateHandler)
        {
        }

        public override void Activate()
        {
            Debug.Log("First Init Start");
            // The listener is attached before either dialogue is shown, so a close raised at any
            // point after showing reaches the handler.
            onDialogueClosed.Listen(OnDialogueClosed);
            // Closing this first dialogue does not end the state; the handler reacts to the second
            // id only.
            dialogueUiController.ShowDialogue("A00-D00-00", 0);
            dialogueUiController.ShowDialogue("A01-D01-01", 0);
        }

        public override void Deactivate()
        {
            onDialogueClosed.Unlisten(OnDialogueClosed);
        }

        private void OnDialogueClosed(string dialogueId, bool isSkip)
        {
            // StartsWith rather than equality, so any id beginning with this prefix also ends the
            // state. The skip flag is ignored, so skipping counts the same as finishing.
            if (dialogueId.StartsWith("A01-D01-01"))
            {
                // Unlistening first stops a later close signal from starting a second scene load.
                Deactivate();
                SceneLoaderWrapper.LoadLoadingScreen(sceneLoader, currentLevelData, new List<BoosterData>());
            }
        }
    }

    public class EnvironmentStateFix : EnvironmentState
    {
        private readonly DecorationsManager decorationsManager;
        private readonly NewCinematicsController cinematicsController;
        private readonly ParticlesController particlesController;
        private readonly AsyncProcessor asyncProcessor;

        /// <summary>
        /// Keys every lookup in this state: scene objects, quest model, saved decoration index,
        /// particles, dialogues and the quest system entry. It is an empty string when the
        /// constructor gets none.
        /// </summary>
        private readonly string questId;

        // UI Component
        [Inject] private UIEvent uiEvent;

        // Data
        [Inject] private DecorationUtils decorationUtils;
        [Inject] private BookKeepingQuestData questData;
        [Inject] private DialogueUIController dialogueUiController;
        [Inject] private CloseDialogueSignal closeDialogueSignal;
        [Inject] private QuestSystem questSystem;
        [Inject] private BookKeepingDecorationData decorationData;
        [Inject] private BookKeepingUiData uiData;    

        [Inject] private EnvironmentSignal.ChangeDecorationSignal changeDecorationSignal;
        [Inject] private EnvironmentSignal.DecorateStateBeginSignal onBeginSignal;
        [Inject] private EnvironmentSignal.DecorateStateFinishSignal onFinishSignal;
        [Inject] private ChangeStateSignal uiChangeStateSignal;

        [Inject] private PlayerDataManager playerDataManager;
        [Inject] private PlayerDecorationDataMutator playerDecorationDataMutator;

        private DecorationObject[] decorationObjects;
        /// <summary>
        /// Not assigned anywhere in this class, so it holds 0 when Fix applies and saves it and
        /// when FinishQuest records it.
        /// </summary>
        private int decorationIndex;

        /// <summary>
        /// Looked up again on every read rather than cached, so each access reflects what
        /// DecorationsManager returns for questId at that moment.
        /// </summary>
        private QuestModel CurrentQuestModel
        {
            get { return decorationsManager.GetQuestModelById(questId); }
        }

        public EnvironmentStateFix(EnvironmentStateHandler stateHandler, 
            DecorationsManager decorationsManager, 
            NewCinematicsController cinematicsController,
            ParticlesController particlesController,
            AsyncProcessor asyncProcessor,
            string questId = "") : base(stateHandler)
        {
            this.decorationsManager = decorationsManager;
            this.cinematicsController = cinematicsController;
            this.particlesController = particlesController;
            this.asyncProcessor = asyncProcessor;
            this.questId = questId;
        }

        public override void Activate()
        {
            // The back button stays disabled through the camera move and the fix. It is re-enabled
            // while dialogues or the area-restored screen are up, and by Deactivate.
            uiData.IsBackButtonEnabled = false;
            onBeginSignal.Fire(questId);
            // Cached here and reused by the camera target, Fix, PlayParticles and
            // FireChangeDecorationData, so this must run before ActivateCinematics.
            decorationObjects = decorationsManager.GetSceneObjectsByQuestId(questId);
            decorationUtils.SetDecorationObjectsActiveQuest(decorationObjects, questId);
            ActivateCinematics();
        }

        public override void Deactivate()
        {
            uiData.IsBackButtonEnabled = true;
            onFinishSignal.Fire(questId);
        }

        private void ActivateCinematics()
        {
            Transform targetTransform = null;
            // An override builds the camera target at the quest model's stored position; otherwise
            // the target is derived from the decoration objects.
            if (CurrentQuestModel.IsOverrideCameraTarget)
            {
                targetTransform = decorationUtils.CreateCinematicsTarget(CurrentQuestModel.CameraTargetPosition);
            }
            else
            {
                targetTransform = decorationUtils.CreateCinematicsTarget(decorationObjects);
            }
            // The rest of the sequence waits for the camera: CoFix is started from the move's
            // completion callback and runs on asyncProcessor.
            cinematicsController.MoveCameraTo(
                targetTransform,
                1,
                () =>
                {
                    asyncProcessor.StartCoroutine(CoFix());
                });
        }

        /// <summary>
        /// Hides the main canvas and waits half a second. It then applies the decoration, plays
        /// particles and publishes the change data in the same frame, and opens the quest dialogue
        /// one second later, 1.5 s after the camera arrives in total.
        /// </summary>
        private IEnumerator<WaitForSeconds> CoFix()
        {
            uiEvent.TriggerSetMainCanvasVsibility(false);
            yield return new WaitForSeconds(0.5f);

            Fix();
            PlayParticles();
            FireChangeDecorationData();

            yield return new WaitForSeconds(1f);
            ShowCurrentQuestDialogue();
        }

        /// <summary>
        /// Pushes the area-restored UI state and wires two one-shot handlers. One disables the back
        /// button again when that state is popped; the other moves on to the next-quest dialogues
        /// once that state's hide transition finishes.
        /// </summary>
        private void ShowAreaRestored()
        {
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_AreaRestored);
            uiData.IsBackButtonEnabled = true;
            
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            Action<EnumButtonBehavior, EnumState> onChangeStateSignal = null;

            onChangeStateSignal = (enumButtonBehaviour, enumState) =>
            {
                // Reacts only to a pop whose previous state is the area-restored screen; any other
                // state change leaves the listener attached.
                if (enumButtonBehaviour == EnumButtonBehavior.PopState &&
                    uiEvent.PreviousState == EnumState.MainMenu_AreaRestored)
                {
                    uiChangeStateSignal.Unlisten(onChangeStateSignal);
                    uiData.IsBackButtonEnabled = false;
                }
            };

            // Same self-referencing pattern, here for a static event that must be detached by
            // hand.
            UIEventHandler.OnUiTransitionEvent onUiTransitionHideHandler = null;
            onUiTransitionHideHandler = (hiddenState) =>
            {
                Debug.Log("Hidden State: " + hiddenState.Name);
                // Matching by state name lets hide events of other states pass without removing
                // the handler.
                if (hiddenState.Name == EnumState.MainMenu_AreaRestored)
                {
                    UIEventHandler.OnUiHideFinishedEvent -= onUiTransitionHideHandler;
                    ShowNextQuestDialogue();
                }
            };

            UIEventHandler.OnUiHideFinishedEvent += onUiTransitionHideHandler;
            uiChangeStateSignal.Listen(onChangeStateSignal);
        }

        private void Fix()
        {
            // Every decoration object of the quest gets the same index, and that index is then
            // persisted under questId.
            for (int i = 0; i < decorationObjects.Length; i++)
            {
                DecorationObject obj = decorationObjects[i];
                obj.SetSelectedIndex(decorationIndex);
            }

            playerDecorationDataMutator.SaveDecorationIndex(questId, decorationIndex);
        }

        private void PlayParticles()
        {
            particlesController.PlayPresetParticles(decorationObjects);
            particlesController.PlaySceneParticles(questId);
        }

        private void FireChangeDecorationData()
        {
            var environmentId = "Undefined";
            // With no decoration objects the id stays the fallback text. Otherwise it is the file
            // name of the first main-group entry of the first object's active quest model.
            if(decorationObjects.Length > 0)
            {
                environmentId = decorationObjects[0].ActiveQuestState.QuestModel.GetMainGroup().Value[0].FileName;
            }
            // A new data object replaces the previous one before the signal fires, so listeners
            // read this quest's values; the picked index and coins used are set to 0 here.
            decorationData.changeDecorationData = new ChangeDecorationData();
            decorationData.changeDecorationData.environmentId = environmentId;
            decorationData.changeDecorationData.questId = questId;
            decorationData.changeDecorationData.goal = CurrentQuestModel.Goal;
            decorationData.changeDecorationData.pickedDecorationIndex = 0;
            decorationData.changeDecorationData.coinUsed = 0;
            changeDecorationSignal.Fire();
        }

        /// <summary>
        /// Records the index on the finished-quest bookkeeping, removes the current Quest instance
        /// from the quest system, then adds questId again.
        /// </summary>
        private void FinishQuest()
        {
            questData.finishedQuest.Decoration = decorationIndex;

            Quest quest = questSystem.GetQuest(questId);
            questSystem.RemoveQuest(quest);

            questSystem.AddQuest(questId);
        }

        /// <summary>
        /// Any close signal, whatever its id, ends this step. The handler disables the back button,
        /// detaches itself and branches on IsAreaRestored.
        /// </summary>
        private void ShowCurrentQuestDialogue()
        {
            uiData.IsBackButtonEnabled = true;
            dialogueUiController.ShowDialogue(questId, 1);
            Action<string, bool> onDialogueFinished = null;
            onDialogueFinished = (a,b) =>
            {
                uiData.IsBackButtonEnabled = false;
                closeDialogueSignal.Unlisten(onDialogueFinished);
                if (CurrentQuestModel.IsAreaRestored)
                {
                    ShowAreaRestored();
                }
                else
                {
                    ShowNextQuestDialogue();
                }
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        /// <summary>
        /// With no follow-up quests the state finishes at once; otherwise the follow-up ids are
        /// shown one at a time, starting at index 0.
        /// </summary>
        private void ShowNextQuestDialogue()
        {
            List<string> nextQuestId = questSystem.GetNextQuests(questId);
            if (nextQuestId.Count == 0)
            {
                Debug.LogWarning("No Next Quests found");
                FinishState();
                return;
            }
            ShowNextQuestDialogue(nextQuestId, 0);
        }

        /// <summary>
        /// Shows one dialogue and, on the next close of any id, recurses with index + 1. For three
        /// ids, 0, 1 and 2 are shown in turn and the close after 2 calls FinishState. index must
        /// lie within the list.
        /// </summary>
        private void ShowNextQuestDialogue(List<string> nextQuestId, int index)
        {
            uiData.IsBackButtonEnabled = true;
            dialogueUiController.ShowDialogue(nextQuestId[index], 0);

            Action<string, bool> onDialogueFinished = null;
            onDialogueFinished = (a, b) =>
            {
                closeDialogueSignal.Unlisten(onDialogueFinished);
                int nextIndex = index + 1;
                if (nextIndex < nextQuestId.Count)
                {
                    ShowNextQuestDialogue(nextQuestId, nextIndex);
                }
                else
                {
                    FinishState();
                }
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        /// <summary>
        /// Reached at the end of either path: after the last next-quest dialogue, or when there are
        /// no next quests.
        /// </summary>
        private void FinishState()
        {
            Debug.Log("Finish State");
            FinishQuest();
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu);
            stateHandler.ChangeState(EnvironmentStates.Default);
        }
    }

    /// <summary>
    /// Handle Tutorial related stuff in environment layer;
    /// </summary>
    public class EnvironmentTutorialController : IActivatable, IDeactivatable, IDisposable
    {
        [Inject] PlayerStateData playerStateData;
        [Inject] PlayerTutorialData playerTutorialData;
        [Inject] PlayerTutorialDataMutator playerTutorialDataMutator;
        [Inject] BookKeepingUiData bookKeepingUiData;

        /// <summary>
        /// Optional signals. If either is missing, Activate logs a warning and subscribes nothing.
        /// </summary>
        [InjectOptional] EnvironmentTutorialSignals.SignalOnTriggerStep signalOnTriggerStep;
        [InjectOptional] EnvironmentTutorialSignals.SignalOnTriggerSequence signalOnTriggerSequence;
        [Inject] EnvironmentTutorialSignals.SignalTriggerTutorialStep signalTriggerTutorialStep;

        [Inject] private GlobalSignal.TutorialStartSignal tutorialStartSignal;
        [Inject] private GlobalSignal.TutorialFinishedSignal tutorialFinishedSignal;
        [Inject] private BookKeepingTutorialData bookKeepingTutorialData;

        /// <summary>
        /// Set true when a sequence starts and false when it finishes; Activate declines to
        /// subscribe while it is true.
        /// </summary>
        public bool IsAnyTutorialPlaying { get; protected set; }

        /// <summary>
        /// Remaining steps of the running sequence, or null when none runs, in which case
        /// TriggerStep drops triggers.
        /// </summary>
        private Queue<TutorialData> tutorialStepsQueue;

        private EnvironmentTutorialSequenceData currentSequence;
        private TutorialData currentStep;

        private readonly DataSettings dataSettings;
        private readonly SceneSettings sceneSettings;

        /// <summary>
        /// Lets Deactivate unsubscribe only after a successful Activate. Since Dispose calls
        /// Deactivate, running it more than once or without activation does no unsubscribing.
        /// </summary>
        private bool isActivated;

        public void Dispose()
        {
            Deactivate();
        }

        public EnvironmentTutorialController(
            DataSettings dataSettings, SceneSettings sceneSettings)
        {
            this.dataSettings = dataSettings;
            this.sceneSettings = sceneSettings;
        }

        public void Activate()
        {
            // The player's level is cast to int and must equal some sequence's LevelRequirement.
            if (!dataSettings.LevelHasTutorial((int)playerStateData.level.Value))
            {
                Debug.LogWarning("Environment Tutorial Controller failed to initialize. Reason: level doesn't have tutorial");
                return;
            }

            if (signalOnTriggerStep == null || signalOnTriggerSequence == null)
            {
                Debug.LogWarning("Environment Tutorial Controller failed to initialize. Reason: Signal not injected");
                return;
            }

            if (IsAnyTutorialPlaying)
            {
                Debug.Log ("A Tutorial is already playing");
                return;
            }
            signalOnTriggerSequence.Listen(OnTriggerSequenceHandler);
            signalOnTriggerStep.Listen(OnTriggerStepHandler);
            signalTriggerTutorialStep.Listen(OnTriggerTutorialStepHandler);

            isActivated = true;
        }

        public void Deactivate()
        {
            // Re-enabled even if the controller was never activated.
            bookKeepingUiData.IsBackButtonEnabled = true;
            if (isActivated)
            {
                signalOnTriggerSequence.Unlisten(OnTriggerSequenceHandler);
                signalOnTriggerStep.Unlisten(OnTriggerStepHandler);
                signalTriggerTutorialStep.Unlisten(OnTriggerTutorialStepHandler);
            }

            isActivated = false;
        }

        /// <summary>
        /// Starts the level's sequence right away when it is flagged to trigger on start and its id
        /// is not in the player's done keys; it does not require Activate to have run.
        /// </summary>
        public void TriggerAutoStartTutorial()
        {
            var level = (int) playerStateData.level.Value;
            if (dataSettings.LevelHasTutorial(level))
            {
                var data = dataSettings.GetLevelBasedTutorialSequenceData(level);

                if (data != null && data.TriggerOnStart)
                {
                    if (!IsTutorialDone(data.Id))
                    {
                        TriggerSequence(data);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first sequence whose LevelRequirement equals level; returns true when one
        /// exists and its id is not done.
        /// </summary>
        public bool HasUndoneTutorial(int level)
        {
            var data = dataSettings.GetLevelBasedTutorialSequenceData(level);
            if (data != null)
            {
                return dataSettings.LevelHasTutorial(level) && !IsTutorialDone(data.Id);
            }
            return false;
        }

        public EnvironmentTutorialSequenceData GetTutorialSequence(int level)
        {
            var data = dataSettings.GetLevelBasedTutorialSequenceData(level);
            return data;
        }

        /// <summary>
        /// A sequence counts as done when its id is in the player's tutorialDoneKeys collection.
        /// </summary>
        private bool IsTutorialDone(string key)
        {
            return playerTutorialData.tutorialDoneKeys.Contains(key);
        }

        /// <summary>
        /// Starts the sequence with this id only if it exists and its LevelRequirement equals the
        /// player's current level. Either failure logs a warning and starts nothing.
        /// </summary>
        private void TriggerSequence(string key)
        {
            Debug.Log("Trigger sequence string: " + key);
            var sequenceData = dataSettings.GetLevelBasedTutorialSequenceData(key);
            if (sequenceData == null)
            {
                Debug.LogWarning("Can't find TutorialSequenceData with key: " + key);
                return;
            }

            if (sequenceData.LevelRequirement != (int) playerStateData.level.Value)
            {
                Debug.LogWarning("Tutorial Level Not Valid");
                return;
            }

            TriggerSequence(sequenceData);
        }

        private void TriggerSequence(EnvironmentTutorialSequenceData sequenceData)
        {
            // Looked up without a ContainsKey check, unlike in FinishSequence, so every sequence
            // started here needs an entry for its name.
            string analyticsSequenceName = AnalyticsConst.TranslateString.EnvironmentTutorialDictionary[sequenceData.name];
            tutorialStartSignal.Fire(analyticsSequenceName);

            Debug.Log("Trigger Sequence: " + sequenceData.Id);
            currentSequence = sequenceData;

            List<TutorialData> tutorialSteps = sequenceData.TutorialSteps;
            // Steps are copied into a fresh queue in list order, so advancing steps does not
            // consume the sequence data.
            tutorialStepsQueue = new Queue<TutorialData>();
            for (int i = 0; i < tutorialSteps.Count; i++)
            {
                tutorialStepsQueue.Enqueue(tutorialSteps[i]);
            }

            IsAnyTutorialPlaying = true;

            // The first step is shown at once; later steps wait for matching TriggerStep calls.
            NextTutorial();
            bookKeepingUiData.IsBackButtonEnabled = false;
        }

        /// <summary>
        /// Clears the current sequence, step and queue, so TriggerStep drops further triggers and
        /// Activate can subscribe again.
        /// </summary>
        private void FinishSequence(string key)
        {
            sceneSettings.View.Hide();
            IsAnyTutorialPlaying = false;
            Debug.LogFormat("Sequence Tutorial Finished : {0}", key);

            if (AnalyticsConst.TranslateString.EnvironmentTutorialDictionary.ContainsKey(currentSequence.name))
            {
                string analyticsSequenceName = AnalyticsConst.TranslateString.EnvironmentTutorialDictionary[currentSequence.name];
                tutorialFinishedSignal.Fire(analyticsSequenceName, bookKeepingTutorialData.tutorial_result);
            }

            playerTutorialDataMutator.ClearTutorialEnvironment(key);
            
            currentSequence = null;
            currentStep = null;
            tutorialStepsQueue = null;
            bookKeepingUiData.IsBackButtonEnabled = true;
        }

        private void FinishSequence()
        {
            FinishSequence(currentSequence.Id);
        }

        /// <summary>
        /// Completes the current step when the ids match, then advances. A differing sequence id
        /// (skipped when empty) or a step id other than the current step's calls onFail. With no
        /// running sequence the trigger is dropped without calling either callback. For example, if
        /// the current step is B and the trigger names B, B's finish actions run, then the next
        /// queued step is shown or, with an empty queue, the sequence finishes, and then onSuccess
        /// runs.
        /// </summary>
        private void TriggerStep(string sequenceId, string stepId, Action onSuccess, Action onFail)
        {
            if (tutorialStepsQueue == null)
            {
                return;
            }

            if (currentSequence != null && !string.IsNullOrEmpty(sequenceId) && currentSequence.Id != sequenceId)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            if (currentStep != null && currentStep.Id != stepId)
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }

            // Only EnvironmentTutorialData steps carry finish actions; other TutorialData kinds
            // advance without running any.
            EnvironmentTutorialData currentEnvironmentTutorial = currentStep as EnvironmentTutorialData;
            if (currentEnvironmentTutorial != null)
            {
                currentEnvironmentTutorial.OnFinishActions.Invoke();
            }

            if (tutorialStepsQueue.Count > 0)
            {
                NextTutorial();
            }
            else
            {
                FinishSequence();
            }

            // onSuccess runs after the advance, so by then the next step is already shown or the
            // sequence state already cleared.
            if (onSuccess != null)
            {
                onSuccess();
            }
        }

        /// <summary>
        /// Makes the dequeued step current, runs its start actions and shows the view with it.
        /// </summary>
        private void NextTutorial()
        {
            currentStep = tutorialStepsQueue.Dequeue();
            
            SetTutorial(currentStep);

            sceneSettings.View.Show();
        }

        private void SetTutorial(TutorialData tutorialData)
        {
            EnvironmentTutorialData environmentTutorial = tutorialData as EnvironmentTutorialData;
            if (environmentTutorial != null)
            {
                environmentTutorial.OnStartActions.Invoke();
            }
            sceneSettings.View.SetView(tutorialData);
        }

         void OnTriggerSequenceHandler(string sequenceId)
        {
            TriggerSequence(sequenceId);
        }

        void OnTriggerStepHandler(string sequenceId, string stepId, Action onSuccess, Action onFail)
        {
            TriggerStep(sequenceId, stepId, onSuccess, onFail);
        }

        /// <summary>
        /// A step the game's code reaches (the decorate state's "ENVIRONMENT_REDECORATE_1A"), matched by its id alone.
        /// </summary>
        void OnTriggerTutorialStepHandler(string stepId)
        {
            // An empty sequence id skips the sequence check in TriggerStep, and with null
            // callbacks a mismatch produces no response.
            TriggerStep(string.Empty, stepId, null, null);
        }

        [Serializable]
        public class SceneSettings
        {
            [SerializeField] EnvironmentTutorialView view;

            public EnvironmentTutorialView View
            {
                get { return view; }
            }
        }

        [Serializable]
        public class DataSettings
        {
            [SerializeField] List<EnvironmentTutorialSequenceData> tutorialSequenceDatas;
            [SerializeField] private string resourcesPath;

            public List<EnvironmentTutorialSequenceData> TutorialSequenceDatas
            {
                get { return tutorialSequenceDatas; }
            }

            public string ResourcesPath
            {
                get { return resourcesPath; }
            }

            public bool LevelHasTutorial(int level)
            {
                return TutorialSequenceDatas.Exists(d => d.LevelRequirement == level);
            }

            /// <summary>
            /// Linear scan of the serialized list; when several sequences share a level, Find
            /// returns the first in list order.
            /// </summary>
            public EnvironmentTutorialSequenceData GetLevelBasedTutorialSequenceData(int level)
            {
                var data = TutorialSequenceDatas.Find(d => d.LevelRequirement == level);
                return data;
            }

            /// <summary>
            /// Same scan, matched on the sequence Id instead of the level.
            /// </summary>
            public EnvironmentTutorialSequenceData GetLevelBasedTutorialSequenceData(string key)
            {
                var data = TutorialSequenceDatas.Find(d => d.Id == key);
                return data;
            }
        }
    }

}
