/*
 * Turns decoration, quest, reward, dialogue and UI-state signals into analytics events. Initialize
 * subscribes one handler per signal and Dispose removes the same handlers. Most handlers first
 * copy details from the signal or from shared state (player level, current dialogue id, decoration
 * bookkeeping) into bookkeeping objects, then call an AnalyticsService trigger. UI state changes
 * are not sent directly: they are converted into a ClickLogSignal, which
 * AnalyticsEventListener.OnClickLog handles.
 */
using System;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using static Fentaza.Dreamscapes.EnvironmentSignal;
using Fentaza.Dreamscapes.GlobalSignal;
using UniRx;
using Dreamscapes.UI;

public class AnalyticsDecorationEventListener : IInitializable, IDisposable
{
    [Inject] AnalyticsService analyticsService;

    [Inject] QuestFinishedSignal questFinishedSignal;
    [Inject] QuestFinishedPendingSignal questFinishedPendingSignal;
    [Inject] ClickLogSignal clickLogSignal;
    [Inject] RewardDaySignal rewardDaySignal;
    [Inject] ChangeDecorationSignal changeDecorationSignal;
    [Inject] DialogueFinishedSignal dialogueFinishSignal;
    [Inject] DecorateBeginSignal decorateBeginSignal;
    [Inject] CloseDialogueSignal closeDialogueSignal;

    [Inject] Fentaza.Dreamscapes.UI.UIModel uiModel;
    [Inject] ChangeStateSignal changeStateSignal;
    [Inject] DialogueUIController dialogueUIController;
    [Inject] PlayerStateData playerStateData;
    [Inject] BookKeepingQuestData bookKeepingQuestData;
    [Inject] BookKeepingDecorationData bookKeepingDecorationData;
    [Inject] BookKeepingMiscData bookKeepingMiscData;
    [Inject] BookKeepingTutorialData bookKeepingTutorialData;

    #region IInitializable implementation
    /// <summary>
    /// Each Listen here is matched by an Unlisten of the same method group in Dispose, so any
    /// handler added here must also be removed there.
    /// </summary>
    public void Initialize()
    {
        questFinishedSignal.Listen(OnQuestFinished);
        questFinishedPendingSignal.Listen(OnQuestFinishedPending);
        rewardDaySignal.Listen(OnRewardDay);
        changeDecorationSignal.Listen(OnChangeDecoration);
        closeDialogueSignal.Listen(OnDialogueClosed);
        dialogueFinishSignal.Listen(OnFinishDialogue);
        decorateBeginSignal.Listen(HandleDecorateBegin);
        changeStateSignal.Listen(HandleChangeActiveState);
    }
    #endregion

    #region IDisposable implementation
    public void Dispose()
    {
        questFinishedSignal.Unlisten(OnQuestFinished);
        questFinishedPendingSignal.Unlisten(OnQuestFinishedPending);
        rewardDaySignal.Unlisten(OnRewardDay);
        changeDecorationSignal.Unlisten(OnChangeDecoration);
        closeDialogueSignal.Unlisten(OnDialogueClosed);
        dialogueFinishSignal.Unlisten(OnFinishDialogue);
        decorateBeginSignal.Unlisten(HandleDecorateBegin);
        changeStateSignal.Unlisten(HandleChangeActiveState);
    }
    #endregion

    void OnQuestFinished()
    {
        analyticsService.Trigger_QuestPlay();
    }

    void OnQuestFinishedPending()
    {
    }

    /// <summary>
    /// Only records the item context in tutorial bookkeeping; no analytics event is triggered here.
    /// </summary>
    void HandleDecorateBegin(string itemContext)
    {
        bookKeepingTutorialData.Tutorial_SetCurrentItemContext(itemContext);
    }

    /// <summary>
    /// The coin and clown values are copied into misc bookkeeping before Trigger_RewardDay is
    /// called.
    /// </summary>
    void OnRewardDay(RewardDayData rewardDayData)
    {
        bookKeepingMiscData.rewardDay_coinGet = rewardDayData.coin;
        bookKeepingMiscData.rewardDay_clown = rewardDayData.clown;
        analyticsService.Trigger_RewardDay();
    }

    void OnChangeDecoration()
    {
        // The coin cost is read from decoration bookkeeping filled elsewhere, not from the signal;
        // a change that cost 0 coins sends no event.
        if (bookKeepingDecorationData.changeDecorationData.coinUsed == 0)
            return;

        analyticsService.Trigger_UpdateDecoration();
    }

    void OnDialogueClosed(string dialogueId, bool skipped)
    {

    }

    void OnFinishDialogue(string dialogueId, bool skipped)
    {
        // This applies to every dialogue finished while the player is at level 1, not only the
        // first one, and it comes in addition to the general dialogue event below.
        if (playerStateData.level.Value == 1)
        {
            bookKeepingMiscData.firstDialogue_isSkipped = skipped;
            analyticsService.Trigger_FirstDialogue();
        }

        // The id comes from dialogueUIController.CurrentDialogueId, not from the dialogueId
        // argument.
        bookKeepingMiscData.dialogueQuestId = dialogueUIController.CurrentDialogueId;
        bookKeepingMiscData.dialogue_isSkipped = skipped;

        analyticsService.Trigger_DialogueFinish();
    }

    /// <summary>
    /// Fires a click log only when both lookups succeed: the target state must have a page id and
    /// the previous UI state's name must have a source. For example, moving into a mapped state
    /// from a state whose name is not in ClickLogSourceMap logs nothing. uiModel.prevState is read
    /// at the moment the signal arrives.
    /// </summary>
    public void HandleChangeActiveState(Fentaza.Dreamscapes.UI.EnumButtonBehavior buttonBehavior, Fentaza.Dreamscapes.UI.EnumState targetState)
    {
        if (AnalyticsConst.TranslateString.ClickLogPageIdMap.ContainsKey(targetState))
        {
            if (AnalyticsConst.TranslateString.ClickLogSourceMap.ContainsKey(uiModel.prevState.Name))
            {
                clickLogSignal.Fire(new ClickLogData(AnalyticsConst.TranslateString.ClickLogPageIdMap[targetState],
                                                     AnalyticsConst.TranslateString.ClickLogSourceMap[uiModel.prevState.Name]));
            }
        }
    }
}
