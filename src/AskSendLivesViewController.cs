/*
 * Drives a modal that lets the player either ask friends for lives or send lives to them, with the
 * mode read from the shared BookKeepingSocialData window state. When the window behaviour raises
 * its active event, Open renders the controls for the current mode, clears the selection and fills
 * or refilters the friend list. Friend buttons are built once through the DI container and reused
 * on later opens, where only their visibility is recomputed against the asked or sent lists.
 * Selected ids come from single taps or select-all, and the action button sends them to
 * SocialService as a "life.ask" or "life.send" event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

public class AskSendLivesViewController : PrefabBasedMono
{
    [Header("Buttons")]
    public Button closeButton;
    public Button okButton;
    public Button askSendLifeButton;
    public Button selectAllFriendsButton;
        
    [Header("Text")]
    public Text sendLivesTitleText;
    public Text sendLivesSlotText;
    public Text sendLivesButtonText;
    public Text requestLivesTitleText;
    public Text requestLivesSlotText;
    public Text requestLivesButtonText;

    [Header("Others")]
    public Image selectAllFriendsCheckIcon;
    public Transform friendListLayoutGroup;
    public FriendSelectLayoutElementViewController friendSelectButtonPrefab;

    private Fentaza.Dreamscapes.UI.UIWindowBehaviour uiWindowBehaviour;
    /// <summary>
    /// Stays null until the first open that finds friends; after that the same buttons are kept and
    /// only shown or hidden.
    /// </summary>
    private List<FriendSelectLayoutElementViewController> friendSelectButtons;
    /// <summary>
    /// Recreated on each enable, and cleared on disable and on each open.
    /// </summary>
    private List<string> selectedFriendIds;
    private bool isAllFriendsSelected;
    /// <summary>
    /// Number of friend buttons currently visible; OnFriendButtonSelected compares the selection
    /// count with it.
    /// </summary>
    private int numOfPlayersAvailableForSendEvent;

    [Inject] private BookKeepingSocialData _bookKeepingSocialData;
    [Inject] private Fentaza.Dreamscapes.UI.UIEvent _uiEvent;
    [Inject] private SocialService _socialService;
    [Inject] private DiContainer _container;

    public override void Reset()
    {

    }

    void Awake()
    {
        // Looked up once here because OnEnable and OnDisable both subscribe to its window events.
        uiWindowBehaviour = GetComponent<Fentaza.Dreamscapes.UI.UIWindowBehaviour>();
    }

    void OnEnable()
    {
        // Listeners added here are dropped with RemoveAllListeners in OnDisable, so repeated
        // enables do not stack handlers.
        closeButton.onClick.AddListener(HandleOnCloseButtonClicked);
        okButton.onClick.AddListener(HandleOnOkButtonClicked);
        askSendLifeButton.onClick.AddListener(HandleOnAskSendLifeButtonClicked);
        selectAllFriendsButton.onClick.AddListener(HandleOnSelectAllFriendsButtonClicked);

        selectedFriendIds = new List<string>();
        numOfPlayersAvailableForSendEvent = 0;
        // Open runs each time the window behaviour reports the window active, not just once per
        // enable.
        uiWindowBehaviour.OnWindowActive_Evt += Open;
        uiWindowBehaviour.OnWindowInactive_Evt += Close;
    }

    void OnDisable()
    {
        closeButton.onClick.RemoveAllListeners();
        okButton.onClick.RemoveAllListeners();
        askSendLifeButton.onClick.RemoveAllListeners();
        selectAllFriendsButton.onClick.RemoveAllListeners();

        selectedFriendIds.Clear();
        // Buttons are hidden rather than destroyed so PopulateFriendList can reuse them on the
        // next open.
        DisableFriendListGameObjects();

        uiWindowBehaviour.OnWindowActive_Evt -= Open;
        uiWindowBehaviour.OnWindowInactive_Evt -= Close;
    }

    // when the window becomes active
    protected virtual void Open()
    {
        // Rendering comes first because SetState decides whether the list container is shown. The
        // selection is then cleared, and PopulateFriendList sets which buttons inside the
        // container are visible.
        var windowState = _bookKeepingSocialData.currentAskLifeWindowState;
        SetState(windowState);
        ResetSelectedFriends();
        PopulateFriendList();
    }

    private void Close()
    {

    }

    void SetState(BookKeepingSocialData.AskLifeWindowState state)
    {
        // Any state other than ASK_LIFE is treated as send mode, the same split
        // GetCotcEventTypeFromActiveWindowState uses.
        var isAskLifeState = state == BookKeepingSocialData.AskLifeWindowState.ASK_LIFE;
        // Everything is hidden first, so only the chosen mode's texts and buttons end up visible.
        RenderResetState();

        if (isAskLifeState)
        {
            var canAskLife = _bookKeepingSocialData.CanAskLife();
            RenderRequestLifeState(canAskLife);
        }
        else
        {
            var canSendLife = _bookKeepingSocialData.CanSendLife();
            RenderSendLifeState(canSendLife);
        }
    }

    void RenderRequestLifeState(bool canAskLife)
    {
        // When asking is not allowed, the OK button and slot text replace the list and action
        // buttons. The slot text uses the finish_request_lives key when friendInfos has entries
        // and the ask-no-friend key otherwise.
        okButton.gameObject.SetActive(!canAskLife);
        requestLivesSlotText.gameObject.SetActive(!canAskLife);
        requestLivesSlotText.text = _bookKeepingSocialData.friendInfos.Count > 0
            ? LocalizationWrapper.GetTranslation("UI-new/ask_send_lives/text/finish_request_lives")
            : LocalizationWrapper.GetTranslation("UI-new/ask_send_lives/text/ask-no-friend");

        askSendLifeButton.gameObject.SetActive(canAskLife);
        selectAllFriendsButton.gameObject.SetActive(canAskLife);
        friendListLayoutGroup.gameObject.SetActive(canAskLife);

        requestLivesTitleText.gameObject.SetActive(true);
        requestLivesButtonText.gameObject.SetActive(true);
    }

    void RenderSendLifeState(bool canSendLife)
    {
        // Mirrors RenderRequestLifeState with the send-mode texts and translation keys.
        okButton.gameObject.SetActive(!canSendLife);
        sendLivesSlotText.gameObject.SetActive(!canSendLife);
        sendLivesSlotText.text = _bookKeepingSocialData.friendInfos.Count > 0
            ? LocalizationWrapper.GetTranslation("UI-new/ask_send_lives/text/finish_send_lives")
            : LocalizationWrapper.GetTranslation("UI-new/ask_send_lives/text/send-no-friend");

        askSendLifeButton.gameObject.SetActive(canSendLife);
        selectAllFriendsButton.gameObject.SetActive(canSendLife);
        friendListLayoutGroup.gameObject.SetActive(canSendLife);

        sendLivesTitleText.gameObject.SetActive(true);
        sendLivesButtonText.gameObject.SetActive(true);
    }

    void RenderResetState()
    {
        sendLivesTitleText.gameObject.SetActive(false);
        sendLivesButtonText.gameObject.SetActive(false);
        sendLivesSlotText.gameObject.SetActive(false);
        requestLivesTitleText.gameObject.SetActive(false);
        requestLivesButtonText.gameObject.SetActive(false);
        requestLivesSlotText.gameObject.SetActive(false);
        askSendLifeButton.gameObject.SetActive(false);
        okButton.gameObject.SetActive(false);
        friendListLayoutGroup.gameObject.SetActive(false);
        selectAllFriendsCheckIcon.gameObject.SetActive(false);
        selectAllFriendsButton.gameObject.SetActive(false);
    }

    void ResetSelectedFriends()
    {
        selectedFriendIds.Clear();
        numOfPlayersAvailableForSendEvent = 0;
        // The action button stays disabled until at least one friend is selected.
        askSendLifeButton.interactable = false;
    }

    void PopulateFriendList()
    {
        bool displayFriend = false;
        numOfPlayersAvailableForSendEvent = 0;
        // Later opens take this branch: the existing buttons are only refiltered and the count
        // rebuilt, and no new buttons are created.
        if (friendSelectButtons != null && friendSelectButtons.Count > 0)
        {
            for (var f = 0; f < friendSelectButtons.Count; f++)
            {
                // A friend is shown only if its id is not already in the asked list (ask mode) or
                // the sent list (send mode).
                displayFriend = GetCotcEventTypeFromActiveWindowState() == "life.ask" ? !_bookKeepingSocialData.playerSocialData.askedLifeFriendList.Contains(friendSelectButtons[f].friendId) : !_bookKeepingSocialData.playerSocialData.sentLifeFriendList.Contains(friendSelectButtons[f].friendId);
                friendSelectButtons[f].gameObject.SetActive(displayFriend);
                
                if(displayFriend)
                {
                    numOfPlayersAvailableForSendEvent++;
                }
            }
            return;
        }

        // With no friend data, no buttons are built and friendSelectButtons stays null, so the
        // next open tries again.
        if (_bookKeepingSocialData.friendInfos == null || _bookKeepingSocialData.friendInfos.Count == 0)
        {
            return;
        }

        friendSelectButtons = new List<FriendSelectLayoutElementViewController>();
        foreach (var friend in _bookKeepingSocialData.friendInfos)
        {
            var friendSelectButton = _container.InstantiatePrefabForComponent<FriendSelectLayoutElementViewController>(friendSelectButtonPrefab);
            friendSelectButton.PopulateData(friend.Key, friend.Value);
            friendSelectButtons.Add(friendSelectButton);

            // The lambda captures this button and its friend id, so each tap toggles only that
            // friend's entry.
            friendSelectButton.selectButton.onClick.AddListener(() => OnFriendButtonSelected(friendSelectButton, friend.Key));
        }

        // The arguments are swapped in the comparison, so buttons sort by lastClearedLevel
        // descending: levels 5, 12 and 8 end up ordered 12, 8, 5.
        friendSelectButtons.Sort((y, x) => x.friendInfo.lastClearedLevel.CompareTo(y.friendInfo.lastClearedLevel));

        for (var f = 0; f < friendSelectButtons.Count; f++)
        {
            friendSelectButtons[f].transform.SetParent(friendListLayoutGroup);
            // SetParent keeps world scale by default, which can change localScale; resetting it
            // gives every button the layout's own scale.
            friendSelectButtons[f].transform.localScale = Vector3.one;

            displayFriend = GetCotcEventTypeFromActiveWindowState() == "life.ask" ? !_bookKeepingSocialData.playerSocialData.askedLifeFriendList.Contains(friendSelectButtons[f].friendId) : !_bookKeepingSocialData.playerSocialData.sentLifeFriendList.Contains(friendSelectButtons[f].friendId);
            friendSelectButtons[f].gameObject.SetActive(displayFriend);
            
            if(displayFriend)
            {
                numOfPlayersAvailableForSendEvent++;
            }
        }
    }

    void DisableFriendListGameObjects()
    {
        if (friendSelectButtons == null)
        {
            return;
        }

        foreach (FriendSelectLayoutElementViewController friend in friendSelectButtons)
        {
            friend.gameObject.SetActive(false);
        }
    }

    private void HandleOnCloseButtonClicked()
    {
        _uiEvent.CloseModal();
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());

    }

    private void HandleOnOkButtonClicked()
    {
        _uiEvent.CloseModal();
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
    }

    private void HandleOnAskSendLifeButtonClicked()
    {
        // Sends the collected ids with the event type for the current mode. On success every
        // button is deselected and the window state is popped; on error the modal is closed and
        // the no-connection notice is shown.
        _socialService.SendEvents(selectedFriendIds, GetCotcEventTypeFromActiveWindowState())
            .Subscribe(res =>
            {
                SelectAllFriends(false);
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
            }, (ex) =>
            {
                _uiEvent.CloseModal();
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-no-connection"));
            });
    }

    string GetCotcEventTypeFromActiveWindowState()
    {
        var state = _bookKeepingSocialData.currentAskLifeWindowState;
        // ASK_LIFE maps to "life.ask"; every other state maps to "life.send".
        return state == BookKeepingSocialData.AskLifeWindowState.ASK_LIFE ? "life.ask" : "life.send";
    }

    private void HandleOnSelectAllFriendsButtonClicked()
    {
        // Toggles against the last select-all state, so a second press deselects every button.
        SelectAllFriends(!isAllFriendsSelected);
    }

    /// <summary>
    /// Selecting applies only to visible buttons, so friends who are filtered out are not picked;
    /// deselecting applies to every button.
    /// </summary>
    private void SelectAllFriends(bool isSelecting)
    {
        for (var f = 0; f < friendSelectButtons.Count; f++)
        {
            if (isSelecting && !friendSelectButtons[f].gameObject.activeSelf)
            {
                continue;
            }

            friendSelectButtons[f].OnSelected(isSelecting);

            if (isSelecting)
            {
                selectedFriendIds.AddUnique(friendSelectButtons[f].friendId);
            }
            else
            {
                selectedFriendIds.Remove(friendSelectButtons[f].friendId);
            }

        }

        isAllFriendsSelected = isSelecting;
        selectAllFriendsCheckIcon.gameObject.SetActive(isSelecting);
        // Interactable follows the resulting id count, so deselecting everything disables the
        // action button.
        askSendLifeButton.interactable = selectedFriendIds.Count > 0;
    }

    private void OnFriendButtonSelected(FriendSelectLayoutElementViewController button, string recipientId)
    {
        // The id list is updated from the button's state before the toggle, and OnSelected then
        // flips it, so tapping a selected friend removes its id and deselects it.
        if (button.isSelected)
        {
            selectedFriendIds.Remove(recipientId);
        }
        else
        {
            selectedFriendIds.AddUnique(recipientId);
        }

        button.OnSelected(!button.isSelected);
        // The "all selected" check compares the selection with the visible count.
        isAllFriendsSelected = selectedFriendIds.Count == numOfPlayersAvailableForSendEvent;
        // Example: with 3 visible friends, selecting the third makes the count 3 equal to 3, so
        // the check icon appears; deselecting any one hides it again.
        selectAllFriendsCheckIcon.gameObject.SetActive(isAllFriendsSelected);
        askSendLifeButton.interactable = selectedFriendIds.Count > 0;
    }

}
