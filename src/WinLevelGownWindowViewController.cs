/*
 * Controller for the win-level gown window. It refreshes the view from the current event data when
 * enabled and whenever the WinLevel_Progress_Bar state is shown. It also follows the shared
 * win-level progress. Each progress value moves the slider and shows the gown pieces for the
 * checkpoints won. After the first value, it also animates the piece at the checkpoint the
 * progress just reached. The signal listener and the subscription are both released in OnDisable.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(WinLevelGownWindowView))]
public class WinLevelGownWindowViewController : MonoBehaviour
{
    [Inject]
    private GlobalWinLevelRewardSystem globalWinLevelRewardSystem;
    [Inject]
    private PlayerStateData playerStateData;
    [Inject]
    private RewardSpriteData rewardSpriteData;
    [Inject]
    private ShowUISignal showUISignal;
    [Inject]
    private BookKeepingUIWinLevelData bookKeepingUIWinLevelData;

    private WinLevelGownWindowView _winLevelGownWindowView;
    private CompositeDisposable disposables;

    private bool init;

    private void Awake()
    {
        _winLevelGownWindowView = GetComponent<WinLevelGownWindowView>();
        disposables = new CompositeDisposable();
    }

    void OnEnable()
    {
        showUISignal.Listen(HandleShowUI);
        RefreshData();

        bookKeepingUIWinLevelData.playerWinLevelProgress
            .Subscribe(progress =>
            {
                _winLevelGownWindowView.SetProgress(progress);

                // The progress is cast to int to count checkpoints won, so 4.7 counts as 4.
                int checkPointToggleOnCount = globalWinLevelRewardSystem.GetCheckpointWonCount((int)progress);
                _winLevelGownWindowView.RefreshGown(checkPointToggleOnCount);

                // init is not reset in OnDisable, so only the first value in this component's life
                // skips the animation.
                if (!init)
                {
                    init = true; //do not animate on first load
                    return;
                }

                //get current index where it has not been animated
                int currentNotAnimatedIndex = globalWinLevelRewardSystem.GetCheckpointIndexBasedOnWinCount(progress);
                _winLevelGownWindowView.AnimateGownBasedOnWinCount(currentNotAnimatedIndex);

            })
            .AddTo(disposables);
    }

    void OnDisable()
    {
        showUISignal.Unlisten(HandleShowUI);
        disposables.Clear();
    }

    /// <summary>
    /// Data is reloaded only when the shown state is WinLevel_Progress_Bar.
    /// </summary>
    void HandleShowUI(EnumState enumState)
    {
        if (enumState == EnumState.WinLevel_Progress_Bar)
        {
            RefreshData();
        }
    }

    private void RefreshData()
    {
        WinLevelRewardActionData winLevelData = globalWinLevelRewardSystem.GetCurrentWinLeveRewardActionData();

        // The view is fetched here when the field is not yet set, so a refresh still works in that
        // case.
        if (_winLevelGownWindowView == null)
        {
            _winLevelGownWindowView = GetComponent<WinLevelGownWindowView>();
        }

        if (_winLevelGownWindowView != null)
        {
            _winLevelGownWindowView.RefreshData((int)playerStateData.playerGownWinLevelCount.Value, winLevelData);
        }
    }
}
