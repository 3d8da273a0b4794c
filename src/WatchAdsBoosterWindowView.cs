/*
 * View for the rewarded-ad booster window. It turns the close, OK and cancel button clicks into C#
 * events for a controller. It also shows one offered bonus element built from a prefab. The
 * controller handles the events and calls SetRewardType to fill the bonus slot.
 */
using System;
using Zenject;

public class WatchAdsBoosterWindowView : PrefabBasedMono
{
    [Inject]
    private DiContainer _container;

    public UnityEngine.UI.Button buttonClose;
    public UnityEngine.UI.Button buttonOK;
    public UnityEngine.UI.Button buttonCancel;
    public UnityEngine.Transform offeredBonus;

    public UnityEngine.GameObject boosterRvBonusPrefab;

    public event Action onButtonCloseClicked;
    public event Action onButtonOkClicked;
    public event Action onButtonCancelClicked;

    public override void Reset(){}

    /// <summary>
    /// Listeners are attached on enable and detached on disable, so each click raises its event
    /// once even after the window is reopened.
    /// </summary>
    void OnEnable()
    {
        buttonClose.onClick.AddListener(HandleCloseButtonClicked);
        buttonOK.onClick.AddListener(HandleOkButtonClicked);
        buttonCancel.onClick.AddListener(HandleCancelButtonClicked);
    }

    void OnDisable()
    {
        buttonClose.onClick.RemoveListener(HandleCloseButtonClicked);
        buttonOK.onClick.RemoveListener(HandleOkButtonClicked);
        buttonCancel.onClick.RemoveListener(HandleCancelButtonClicked);
    }

    private void HandleOkButtonClicked()
    {
        onButtonOkClicked.SafeInvokeCallback();
    }

    private void HandleCloseButtonClicked()
    {
        onButtonCloseClicked.SafeInvokeCallback();
    }

    private void HandleCancelButtonClicked()
    {
        onButtonCancelClicked.SafeInvokeCallback();
    }

    /// <summary>
    /// Any bonus already shown is destroyed first, so repeated calls leave one element.
    /// </summary>
    public void SetRewardType(Fentaza.Dreamscapes.WinStreakRewardType rewardType, int amount)
    {
        offeredBonus.DestroyChildren();
        // The element is instantiated through the container with no parent so it gets its
        // injections. It is marked overrideSelf, then parented with worldPositionStays false so it
        // takes the container's local layout.
        WinStreakBonusLayoutElementViewController offeredObj = _container.InstantiatePrefab(boosterRvBonusPrefab).GetComponent<WinStreakBonusLayoutElementViewController>();
        offeredObj.overrideSelf = true;
        offeredObj.transform.SetParent(offeredBonus, false);
        offeredObj.SetData(rewardType, amount);
    }
}
