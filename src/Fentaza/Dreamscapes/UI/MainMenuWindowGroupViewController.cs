/*
 * Shows the environment scene's start-up popups and actions one at a time, in a fixed order, once
 * the UI hierarchy has been built. Init runs a series of Check methods, each of which may enqueue
 * a UIQueueData entry with a before-dequeue and a dequeue action. It then calls DequeueUIData, the
 * single step that moves the queue forward. The dequeue actions mostly subscribe a handler to
 * window pops, closed dialogues or decoration changes, and those handlers call DequeueUIData again
 * when the shown item ends. In this way signals drive the queue from one entry to the next.
 * queueData and currentUIQueueData are the state that the handlers and DequeueUIData share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

using ES2Types;
using Zenject;
using UniRx;
using Fentaza;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.Tutorial;
using Dreamscapes.Quest;

namespace Fentaza.Dreamscapes.UI{
  public class MainMenuWindowGroupViewController : MonoBehaviour {
    [Inject]
    private UIModel _uiModel;
    [Inject]
    private UIEvent _uiEvent;
    [Inject]
    private QuestSystem _questSystem;
    [Inject]
    private ChangeWindowSignal changeWindowSignal;

    [InjectOptional]
    private EnvironmentStateHandler environmentStateHandler;

    [InjectOptional]
    private EnvironmentTutorialController environmentTutorialController;

    [Inject]
    private PlayerStateData playerStateData;

    [Inject]
    private PlayerQuestDataMutator playerQuestDataMutator;

    [Inject]
    private PlayerSaveMetaData playerSaveMetaData;

    [Inject]
    private PlayerIAPDataMutator playerIAPDataMutator;

    [Inject]
    private BookKeepingLoadData bookKeepingLoadData;

    [Inject]
    private BookKeepingPlayerData bookKeepingPlayerData;

    [Inject]
    private BookKeepingQuestData bookKeepingQuestData;

    [Inject]
    private BookKeepingMiscData bookKeepingMiscData;

    [InjectOptional]
    private CloseDialogueSignal closeDialogueSignal;

    [InjectOptional]
    private EnvironmentSignal.ChangeDecorationSignal changeDecorationSignal;

    [Inject]
    private GlobalSignal.IAPOfferSignal iapOfferSignal;

    [Inject]
    private GlobalSignal.FirstDialogueStartSignal firstDialogueSignal;

    /// <summary>
    /// Pending entries in first-in, first-out order. Init creates the queue, so EnqueueData and
    /// DequeueUIData both depend on Init having run first.
    /// </summary>
    private Queue<UIQueueData> queueData;

    /// <summary>
    /// The entry now on screen or in progress. It is null before the first dequeue and after the
    /// queue runs dry, and the window-change handlers ignore every event while it is null.
    /// </summary>
    private UIQueueData currentUIQueueData;

    private void OnEnable() {
      // Init is subscribed only in the environment scene; in any other scene the queue is never
      // created and this component does nothing.
      if (SceneManager.GetActiveScene().name.Equals(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT)) {
        UIHierarchyGenerator.onUIHierarchyFinished += Init;
      }
    }

    private void Init() {
      // Unsubscribes from the static event first, so Init runs once and the static delegate drops
      // its reference to this component.
      UIHierarchyGenerator.onUIHierarchyFinished -= Init;
      queueData = new Queue<UIQueueData>();

      //pop up shown on Init
      CheckInitialLevelConversation();
      // Entries are shown in the order these calls enqueue them, and each check adds at most one
      // entry. CheckInitialLevelConversation may instead change the environment state at once, and
      // CheckIAPLevelBasedSchedule enqueues nothing.
      CheckEnvrionmentTutorial();
      CheckQuestWindow();
      CheckIAPLevelBasedSchedule();
      CheckAnnouncementData();
      CheckSpecialOfferData();
      CheckRateUsWindow();
      CheckEmptyLives();
      RefreshWidgetData();
      // Shows the first entry and ignores the returned observable. With nothing queued, it only
      // leaves the current entry null.
      InitQueue();
    }

    /// <summary>
    /// Handle active / pop state and handle queue data un-subscription
    /// </summary>
    /// <param name="prevState">Previous state.</param>
    /// <param name="buttonBehavior">Button behavior.</param>
    private void HandleChangeActiveWindow(UIState prevState, EnumButtonBehavior buttonBehavior) {
      // Subscribed by the quest, rate-us and lives entries, so it hears every window change while
      // one of them is current. Pushes and go-tos are ignored, and only a pop whose reported state
      // matches the entry's state moves the queue on. Example: the Lives entry pushes Lives, and a
      // later push from Lives to another window does nothing. When Lives itself is popped,
      // prevState.Name equals EnumState.Lives and DequeueUIData runs.
      if (currentUIQueueData != null) {
        bool isPopState = buttonBehavior.Equals(EnumButtonBehavior.PopState);
        bool isSameState = currentUIQueueData.enumState.Equals(prevState.Name);

        if (isPopState) {
          //wait until the pop state's prevState same as current queue data
          //only then we dequeue.
          if (isSameState) {
            DequeueUIData();
          }
        }
      }
    }

    /// <summary>
    /// Listen unlisten window and tab change
    /// </summary>
    private void ListenToUIStateChanged() {
      changeWindowSignal.Listen(HandleChangeActiveWindow);
    }

    private void UnlistenToUIStateChanged() {
      // Used as a before-dequeue action, so the leaving entry drops this handler just before the
      // next entry may add it again.
      changeWindowSignal.Unlisten(HandleChangeActiveWindow);
    }

    /// <summary>
    /// Dequeue next UI data when dialogue is closed
    /// </summary>
    /// <param name="dialogueId">Dialogue identifier.</param>
    /// <param name="skipped">If set to <c>true</c> is skipped.</param>
    private void HandleDialogueClosed(string dialogueId, bool skipped) {
      // Any closed dialogue ends the current entry; the id and the skipped flag are not used.
      DequeueUIData();
    }

    private void ListenToDialogueClosed() {
      closeDialogueSignal.Listen(HandleDialogueClosed);
    }

    private void UnlistenToDialogueClosed() {
      closeDialogueSignal.Unlisten(HandleDialogueClosed);
    }

    private void HandleChangeDecoration() {
      DequeueUIData();
    }

    private void ListenToTutorialClear() {
      // Subscribed for the EDIT_DECORATION tutorial entry, so the next decoration change ends that
      // entry.
      changeDecorationSignal.Listen(HandleChangeDecoration);
    }

    private void UnlistenToTutorialClear() {
      changeDecorationSignal.Unlisten(HandleChangeDecoration);
    }

    /// <summary>
    /// Enqueue the specified uiQueueData and setting the action on
    /// </summary>
    /// <param name="uiQueueData">UI queue data.</param>
    /// <param name="OnBeforeDequeue">Emmited when current data want to dequeue + dequeued data want to go to queue</param>
    /// <param name="OnDequeue">Emmited on data dequeue</param>
    private void EnqueueData(UIQueueData uiQueueData, System.Action OnBeforeDequeue = null, System.Action OnDequeue = null) {
      Debug.LogFormat("<color=\"cyan\">UI QUEUED : {0}-{1}</color>", uiQueueData.enumButtonBehaviour, uiQueueData.enumState);
      // The actions are attached before queuing. DequeueUIData runs OnDequeue when this entry
      // becomes current and OnBeforeDequeue when the next entry replaces it.
      uiQueueData.SetDequeueAction(OnBeforeDequeue, OnDequeue);
      queueData.Enqueue(uiQueueData);
    }

    private IObservable<Unit> InitQueue() {
      DequeueUIData();
      // Emits a single Unit for any caller that chains on it.
      return Observable.ReturnUnit();
    }

    /// <summary>
    /// Dequeues the immediatedly however if current data is not null execute beforeDequeueAction() and if currentqueue is
    /// not emtpy execute dequeue action
    /// </summary>
    private void DequeueUIData() {
      // When the queue is empty, the current entry is cleared, no before-dequeue action runs and
      // the UI is left unchanged.
      if (queueData.Count > 0) {
        if (currentUIQueueData != null) {
          // Runs before the new entry's action, so the outgoing entry unsubscribes before the new
          // one subscribes. When both entries use the same handler, the reverse order would remove
          // the new subscription.
          currentUIQueueData.ExecuteBeforeDequeueAction();
        }

        currentUIQueueData = queueData.Dequeue();
        Debug.LogFormat("<color=\"yellow\">UI DEQUEUED : {0}-{1}</color>", currentUIQueueData.enumButtonBehaviour, currentUIQueueData.enumState);
        // The dequeue action runs before the state change below, so a window-change handler it
        // subscribes also receives the push of this entry's own window.
        currentUIQueueData.ExecuteDequeueAction();

        // OTHER entries (the tutorial and widget-refresh entries) change no UI here; they act only
        // through their dequeue action.
        switch (currentUIQueueData.uiQueueType) {
          case UIQueueType.UI:
            _uiEvent.HandleChangeActiveState(currentUIQueueData.enumButtonBehaviour, currentUIQueueData.enumState);
            break;
          case UIQueueType.ENVIRONMENT:
            environmentStateHandler.ChangeState(currentUIQueueData.environmentState);
            break;
        }
      } else {
        currentUIQueueData = null;
      }
    }

    private void CheckInitialLevelConversation() {
      //show the later dialogue
      if ((int)playerStateData.level.Value <= 1) {
        // Level 1 or lower queues a FirstInit environment state whose dequeue action fires the
        // first dialogue. Higher levels switch to Default at once, without using the queue.
        EnqueueData(new UIQueueData(EnvironmentStates.FirstInit), null, () => firstDialogueSignal.Fire());
      } else {
        environmentStateHandler.ChangeState(EnvironmentStates.Default);
      }
    }

    private void CheckEnvrionmentTutorial() {
      // The controller is activated before it is asked about the current level's tutorial.
      environmentTutorialController.Activate();

      if (environmentTutorialController.HasUndoneTutorial((int)playerStateData.level.Value)) {
        EnvironmentTutorialSequenceData tutorSequenceData = environmentTutorialController.
        GetTutorialSequence((int)playerStateData.level.Value);

        // The tutorial name comes from the sequence name. Only FIRST_QUEST and EDIT_DECORATION
        // enqueue an entry; any other name enqueues nothing.
        string tutorName = AnalyticsConst.TranslateString.EnvironmentTutorialDictionary[tutorSequenceData.name];
        Debug.Log("Tutor Name " + tutorName);

        if (tutorName.Equals("FIRST_QUEST")) {
          // The entry has no window. It listens for dialogue closes before starting the tutorial,
          // so the first closed dialogue ends the entry, and it stops listening when the next
          // entry takes over.
          EnqueueData(new UIQueueData(), UnlistenToDialogueClosed, () => {
            ListenToDialogueClosed();
            environmentTutorialController.TriggerAutoStartTutorial();
          });
        } else if (tutorName.Equals("EDIT_DECORATION")) {
          EnqueueData(new UIQueueData(), UnlistenToTutorialClear, () => {
            ListenToTutorialClear();
            environmentTutorialController.TriggerAutoStartTutorial();
          });
        }
      }
    }

    /// <summary>
    /// The check level IAP data.V
    /// Get the data from the widgetdata
    /// </summary>
    private void CheckIAPLevelBasedSchedule() {
      // Enqueues nothing. It rebuilds the offer widget list and, after ON_PLAYER_CHOOSE, ON_WIN or
      // ON_LOSE, adds the level's scheduled offers to iapScheduleQueueData. Init runs it before
      // CheckSpecialOfferData.
      List<IAPScheduleLevelData> levelData = bookKeepingLoadData.GetLevelIAPScheduleData(bookKeepingLoadData.lastGameState);

      List<IAPScheduleLevelData> localData = bookKeepingLoadData.GetEncounteredValidLocalIapOffer(levelData);

      // Cleared before both loops, so the list holds only this pass's level offers plus the valid
      // local ones.
      bookKeepingLoadData.widgetLocalOfferList.Clear();

      for (int i = 0; i < levelData.Count; i++) {
        // In any other last game state, the level offers are skipped and only locally encountered
        // offers become widgets.
        switch (bookKeepingLoadData.lastGameState) {
          case GameState.ON_PLAYER_CHOOSE:
          case GameState.ON_WIN:
          case GameState.ON_LOSE:
            bookKeepingLoadData.iapScheduleQueueData.Add(levelData[i]);
            // Meeting the offer at another level restarts its time and records the level, so the offer
            // stays a widget while its time lasts.
            playerIAPDataMutator.IAPLevelSchedule_TryUpdateEncounter(levelData[i], (int)playerStateData.level.Value, bookKeepingLoadData.lastGameState);
            bookKeepingLoadData.AddLocalWidget(levelData[i]);
            break;
        }
      }

      for (int i = 0; i < localData.Count; i++) {
        bookKeepingLoadData.AddLocalWidget(localData[i]);
      }
    }

    private void CheckQuestWindow() {
      if (bookKeepingQuestData.ShouldShowQuestWindow()) {
        var level = (int)playerStateData.level.Value;
        switch (bookKeepingLoadData.lastGameState) {
          case GameState.ON_WIN:
            if (_questSystem.IsDustEnough()) {
              // The shown day is recorded when the check runs, before the quest window actually
              // appears. The window is queued only after a win with enough dust.
              playerQuestDataMutator.SetLastDayQuestShownToCurrentDay();
              EnqueueData(new UIQueueData(EnumButtonBehavior.PushState, EnumState.Encyclopedia_Quest), UnlistenToUIStateChanged, ListenToUIStateChanged);
            }

            break;
        }
      }
    }

    private void CheckPlayerDataConflict() {
      if (bookKeepingLoadData.cloudPlayerDataConflict) {
        EnqueueData(new UIQueueData(EnumButtonBehavior.PushState, EnumState.Cloud_Save_Synchronization), UnlistenToUIStateChanged, ListenToUIStateChanged);
      }
    }

    private void CheckAnnouncementData() {
      if (bookKeepingPlayerData.ShouldShowAnnouncement && bookKeepingLoadData.IsAnnouncementDataExists) {
        // A single entry covers every pending announcement, and
        // Announcement_HandleChangeActiveWindow cycles through them.
        EnqueueData(
        new UIQueueData(EnumButtonBehavior.PushState, EnumState.MainMenu_Announcement),
        () => changeWindowSignal.Unlisten(Announcement_HandleChangeActiveWindow),
        () => {
          // Applies the first announcement before listening, so the listener also hears this
          // entry's own push.
          bookKeepingLoadData.ApplyAnnouncement();
          changeWindowSignal.Listen(Announcement_HandleChangeActiveWindow);
        }
        );
      }
    }

    /// <summary>
    /// Trace with two announcements, A then B. The dequeue action applies A and the window is
    /// pushed. On the first pop, DequeueAnnouncement leaves B, so the window is pushed again and
    /// the push branch applies B. On the second pop, none are left, so the controller applies once
    /// more and moves to the next entry.
    /// </summary>
    private void Announcement_HandleChangeActiveWindow(UIState prevState, EnumButtonBehavior buttonBehavior) {
      if (currentUIQueueData != null) {
        bool isPopState = buttonBehavior.Equals(EnumButtonBehavior.PopState);
        bool isSameState = currentUIQueueData.enumState.Equals(prevState.Name);

        bool isPushState = buttonBehavior.Equals(EnumButtonBehavior.PushState);
        bool isPreviewSameState = currentUIQueueData.enumState.Equals(_uiModel.activeState.Name);

        if (isPushState && isPreviewSameState == true) {
          bookKeepingLoadData.ApplyAnnouncement();
        } else if (isPopState) {
          //wait until the pop state's prevState same as current queue data
          //only then we dequeue.
          if (isSameState) {
            bookKeepingLoadData.DequeueAnnouncement();

            // When more announcements remain, the window is pushed again instead of moving on, and
            // that push comes back here through the push branch.
            if (!bookKeepingLoadData.IsAnnouncementDataExists) {
              bookKeepingLoadData.ApplyAnnouncement();
              DequeueUIData();
            } else {
              _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Announcement);
            }
          }
        }
      }
    }

    private void CheckSpecialOfferData() {
      // Works like the announcement entry: one entry covers every queued offer.
      if (bookKeepingLoadData.HasIapOfferQueue) {
        EnqueueData(
        new UIQueueData(EnumButtonBehavior.PushState, EnumState.IAP_SpecialOffer),
        () => changeWindowSignal.Unlisten(SpecialOffer_HandleChangeActiveWindow),
        () => {
          bookKeepingLoadData.ApplyIapOffer();
          changeWindowSignal.Listen(SpecialOffer_HandleChangeActiveWindow);
        });
      }
    }

    private void SpecialOffer_HandleChangeActiveWindow(UIState prevState, EnumButtonBehavior buttonBehavior) {
      if (currentUIQueueData != null) {
        bool isPopState = buttonBehavior.Equals(EnumButtonBehavior.PopState);
        bool isSameState = currentUIQueueData.enumState.Equals(prevState.Name);

        bool isPushState = buttonBehavior.Equals(EnumButtonBehavior.PushState);
        bool isPreviewSameState = currentUIQueueData.enumState.Equals(_uiModel.activeState.Name);
        if (isPushState && isPreviewSameState == true) {
          bookKeepingLoadData.ApplyIapOffer();

          // Read after ApplyIapOffer, so the view event carries the offer just applied. It fires
          // on each push of the offer window, including the first.
          string bundleId = bookKeepingLoadData.GetCurrentIAPOfferBundleId();
          iapOfferSignal.Fire(new IAPOfferData(AnalyticsConst.IAPOfferType.OFFER_VIEW, bundleId, bookKeepingLoadData.currentIAPOffer.Value.ID));
        } else if (isPopState) {
          //wait until the pop state's prevState same as current queue data
          //only then we dequeue.
          if (isSameState) {
            bookKeepingLoadData.DequeueIapOffer();

            // When offers remain, the window is pushed again for the next one instead of moving
            // on.
            if (!bookKeepingLoadData.HasIapOfferQueue) {
              bookKeepingLoadData.ApplyIapOffer();
              DequeueUIData();
            } else {
              _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.IAP_SpecialOffer);
            }
          }
        }
      }
    }

    private void CheckRateUsWindow() {
      // Queued only if the player never rated, the last game state is ON_WIN and ShouldShowRateUs
      // agrees.
      if (!playerSaveMetaData.everRateus.Value) {
        switch (bookKeepingLoadData.lastGameState) {
          case GameState.ON_WIN:
            if (bookKeepingMiscData.ShouldShowRateUs()) {
              EnqueueData(new UIQueueData(EnumButtonBehavior.PushState, EnumState.MainMenu_RateUs), UnlistenToUIStateChanged, ListenToUIStateChanged);
            }

            break;
        }
      }
    }

    private void CheckEmptyLives() {
      // Lives is offered only after choosing or losing a level while lives are empty.
      switch (bookKeepingLoadData.lastGameState) {
        case GameState.ON_PLAYER_CHOOSE:
        case GameState.ON_LOSE:
          if (bookKeepingPlayerData.IsPlayerLifeEmpty) {
            EnqueueData(new UIQueueData(EnumButtonBehavior.PushState, EnumState.Lives), UnlistenToUIStateChanged, ListenToUIStateChanged);
          }

          break;
      }
    }

    private void RefreshWidgetData() {
      // Queued last, so the widget refresh runs after every popup entry ahead of it. With no
      // signal of its own, it stays current once reached.
      EnqueueData(new UIQueueData(), () => { }, () => bookKeepingLoadData.RefreshWidget());
    }
  }
}
