/*
 * Shows the announcement held in bookKeepingLoadData.currentAnnouncement, but only while the
 * window is shown. It loads the announcement's image through ImageDownloader, saves its id with
 * the current day count, and fires the start signal. SetData is reached two ways: through the
 * subscription made in OnEnable, and through the window-active event. The second path is needed
 * because announcements pushed while the window is hidden are dropped. The action button fires a
 * click signal, then opens a URL, claims a reward, or only closes. Listeners and subscriptions are
 * added in OnEnable and removed in OnDisable.
 */
using System;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The main-menu announcement window: shows the current announcement of BookKeepingLoadData and runs
/// its action. Closing it pops the window, which moves the main menu's queue to the next announcement.
/// </summary>
public class AnnouncementWindowViewController : MonoBehaviour
{
    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private BookKeepingAnalyticsData bookKeepingAnalyticsData;
    [Inject] private BookKeepingRewardData bookKeepingRewardData;
    [Inject] private PlayerDataManager playerDataManager;
    [Inject] private PlayerIAPDataMutator playerIAPDataMutator;
    [Inject] private RewardClaimerSystem rewardClaimer;
    [Inject] private RewardSpriteData rewardSpriteData;
    [Inject] private ImageDownloader imageDownloader;
    [Inject] private UIEvent uiEvent;
    [Inject] private AnnouncementStartSignal announcementStartSignal;
    [Inject] private AnnouncementClickedSignal announcementClickedSignal;
    [Inject] private GetRewardSignal rewardSignal;

    public Text textTitle;
    public Text textMessage;
    public Image imageAnnouncement;
    public Button buttonAction;
    public Button buttonClose;

    private UIWindowBehaviour uiWindowBehaviour;
    /// <summary>
    /// The pending image load; it is disposed before the next one starts so that a late sprite from
    /// an earlier announcement cannot replace the current one.
    /// </summary>
    private IDisposable imageDisposable;
    private CompositeDisposable disposables = new CompositeDisposable();
    /// <summary>
    /// The last announcement handled. When the subscription and the window-active event both
    /// deliver the same announcement, the save and the start signal still run once.
    /// </summary>
    private Announcement shownAnnouncement;

    private void Awake()
    {
        uiWindowBehaviour = GetComponent<UIWindowBehaviour>();
    }

    /// <summary>
    /// The main menu's queue applies the next announcement while the window shows again, so the
    /// window follows the current announcement.
    /// </summary>
    private void OnEnable()
    {
        uiWindowBehaviour.OnWindowActive_Evt += HandleWindowActive;
        buttonAction.onClick.AddListener(HandleActionClicked);
        buttonClose.onClick.AddListener(Close);
        // AddTo puts the subscription in disposables, which OnDisable clears.
        bookKeepingLoadData.currentAnnouncement.Subscribe(SetData).AddTo(disposables);
    }

    private void OnDisable()
    {
        uiWindowBehaviour.OnWindowActive_Evt -= HandleWindowActive;
        buttonAction.onClick.RemoveListener(HandleActionClicked);
        buttonClose.onClick.RemoveListener(Close);
        // Clear disposes the subscriptions but keeps the CompositeDisposable usable for the next
        // OnEnable.
        disposables.Clear();
    }

    private void HandleWindowActive()
    {
        // Applies the announcement that SetData ignored while the window was hidden.
        SetData(bookKeepingLoadData.currentAnnouncement.Value);
    }

    /// <summary>
    /// Shows the announcement and, once the window is up, marks it seen today (the next load of the
    /// day leaves it out).
    /// </summary>
    private void SetData(Announcement announcement)
    {
        if (announcement == null || !uiWindowBehaviour.IsShown || announcement == shownAnnouncement)
        {
            return;
        }
        shownAnnouncement = announcement;

        textTitle.text = announcement.GetLocalizedTitle();
        textMessage.text = announcement.GetLocalizedMessage();
        // The old picture is cleared while the new image loads; if the load fails, only a warning
        // is logged and the image stays empty.
        imageAnnouncement.sprite = null;
        if (imageDisposable != null)
        {
            imageDisposable.Dispose();
        }
        imageDisposable = imageDownloader.LoadSpriteFromCacheOrDownload(announcement.GetLocalizedImageURL())
            .Subscribe(sprite => imageAnnouncement.sprite = sprite, ex => Debug.LogWarning("Announcement image: " + ex.Message));

        playerDataManager.Announcement_SaveDontShowDay(announcement.GetId(), bookKeepingAnalyticsData.GetDayCount(DateTime.UtcNow));
        announcementStartSignal.Fire();
    }

    private void HandleActionClicked()
    {
        Announcement announcement = bookKeepingLoadData.currentAnnouncement.Value;
        if (announcement == null)
        {
            return;
        }
        announcementClickedSignal.Fire();

        AnnouncementAction action = announcement.GetAction();
        // REDIRECT_URL and GET_REWARD each cast actionData to their own data type; any other type
        // only closes the window.
        switch (action.type)
        {
            case AnnouncementAction.REDIRECT_URL:
                Application.OpenURL(((RedirectActionData)action.actionData).url);
                Close();
                break;
            case AnnouncementAction.GET_REWARD:
                // Popping this window before ClaimReward pushes the reward state means the later
                // pop cannot remove the reward window.
                Close();
                ClaimReward(announcement.GetId(), (GetRewardActionData)action.actionData);
                break;
            default:
                Close();
                break;
        }
    }

    /// <summary>
    /// Claims once per announcement id (the reward widget of the same announcement goes) and shows the
    /// reward window.
    /// </summary>
    private void ClaimReward(string id, GetRewardActionData rewardActionData)
    {
        // A repeated claim returns before anything is granted, so the reward window does not open
        // either.
        if (playerIAPDataMutator.IsRewardClaimed(id))
        {
            return;
        }
        rewardClaimer.ClaimRewardList(rewardActionData.rewards.ToList<IRewardData>());
        playerIAPDataMutator.ClaimReward(id);
        // Every widget entry with the same id is removed before the widgets refresh.
        bookKeepingLoadData.widgetGetRewardList.RemoveAll(x => x.ID == id);
        bookKeepingLoadData.RefreshWidget();
        rewardSignal.Fire();

        // The title and view data are set before the push that opens the reward window.
        bookKeepingRewardData.SetRewardTitle("Rewards");
        bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertRewardDataToRewardViewData(rewardActionData.rewards));
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Reward, new ModalStruct());
    }

    private void Close()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
    }
}
