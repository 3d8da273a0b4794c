/*
 * Connects the daily-reward window to BookKeepingDailyRewardData. It redraws the view whenever the
 * reactive result changes and again each time the window becomes active, and both view buttons
 * close it. Closing hands the current day's rewards to BookKeepingRewardData for display and moves
 * the UI to the reward screen; the rewards themselves are granted earlier, by DailyRewardService.
 */
using System.Linq;
using Sirenix.OdinInspector;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(DailyRewardWindowView))]
public class DailyRewardWindowViewController : MonoBehaviour
{

    [Inject]
    private RewardSpriteData rewardSpriteData = null;

    [Inject]
    private BookKeepingRewardData bookKeepingRewardData = null;

    [Inject]
    private BookKeepingDailyRewardData bookKeepingDailyRewardData = null;

    [Inject]
    private UIEvent uiEvent = null;

    private CompositeDisposable disposables = null;
    private UIWindowBehaviour windowBehaviour = null;

    /// <summary>
    /// Last value received, kept even when null, so a window activation can redraw from it.
    /// </summary>
    private DailyRewardResultData currentDailyRewardResultData = null;

    private DailyRewardWindowView dailyRewardWindowView = null;

    private void Awake()
    {
        dailyRewardWindowView = GetComponent<DailyRewardWindowView>();
        disposables = new CompositeDisposable();
        windowBehaviour = GetComponent<UIWindowBehaviour>();
    }

    private void OnEnable()
    {
        // A ReactiveProperty pushes its current value on subscribe, so the view is filled as soon
        // as the window is enabled.
        bookKeepingDailyRewardData.dailyRewardResultData.Subscribe(SetData).AddTo(disposables);
        dailyRewardWindowView.onButtonClaimClicked += CloseWindow;
        dailyRewardWindowView.onButtonBlockerClicked += CloseWindow;


        if (windowBehaviour != null)
        {
            windowBehaviour.OnWindowActive_Evt += WindowBehaviour_OnWindowActive_Evt;
        }
    }

    private void OnDisable()
    {
        // Clear disposes the current subscriptions but keeps the CompositeDisposable usable, so
        // OnEnable can add to it again.
        disposables.Clear();
        dailyRewardWindowView.onButtonClaimClicked -= CloseWindow;
        dailyRewardWindowView.onButtonBlockerClicked -= CloseWindow;

        if (windowBehaviour != null)
        {
            windowBehaviour.OnWindowActive_Evt -= WindowBehaviour_OnWindowActive_Evt;
        }
    }

    private void WindowBehaviour_OnWindowActive_Evt()
    {
        SetData(currentDailyRewardResultData);
    }

    /// <summary>
    /// A null value clears the cache but leaves the view's existing cells as they are.
    /// </summary>
    private void SetData(DailyRewardResultData dailyRewardResultData)
    {
        currentDailyRewardResultData = dailyRewardResultData;

        if (dailyRewardResultData == null)
        {
            return;
        }

        dailyRewardWindowView.SetData(dailyRewardResultData);
    }

    public void CloseWindow()
    {
        // The daily window's state is popped first; then, only if there is a target day, the
        // reward screen state is entered.
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);

        if (bookKeepingDailyRewardData.dailyRewardResultData.Value != null)
        {
            var currentDayReward = bookKeepingDailyRewardData.dailyRewardResultData.Value.GetCurrentDayReward;
            if (currentDayReward != null)
            {
                bookKeepingRewardData.SetRewardTitle("UI-new/window/title/daily");

                var viewDatas = rewardSpriteData.ConvertRewardsToRewardViewDatas(currentDayReward.rewards.Cast<IRewardData>().ToList());
                bookKeepingRewardData.SetRewardViewData(viewDatas);

                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu_Reward);
            }

            // Cleared whenever parsed data exists, even when there is no target day, which marks
            // the result as seen.
            bookKeepingDailyRewardData.unseenDailyRewardResultData = null;
        }
    }
}
