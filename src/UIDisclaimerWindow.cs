/*
 * Relays the disclaimer's OK and close button clicks to two C# events. Button listeners exist only
 * while the window is enabled. Start wraps each event in an action invoked through
 * SafeInvokeCallback; the event is read at click time, so subscribers added or removed between
 * clicks are picked up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using Fentaza.Dreamscapes.UI;

public class UIDisclaimerWindow : MonoBehaviour
{
    [Header("Component Dependencies")]
    public Button okButton;
    public Button closeButton;

    public event Action onOKClickedEvent;
    public event Action onCloseClickedEvent;

    private System.Action okButtonAction;
    private System.Action closeButtonAction;
    private void OnEnable()
    {
        okButton.onClick.AddListener(HandleOKButtonClicked);
        closeButton.onClick.AddListener(HandleCloseButtonClicked);
    }

    private void OnDisable()
    {
        okButton.onClick.RemoveListener(HandleOKButtonClicked);
        closeButton.onClick.RemoveListener(HandleCloseButtonClicked);
    }

    private void Start()
    {
        okButtonAction = () => { onOKClickedEvent.SafeInvokeCallback(); };
        closeButtonAction = () => { onCloseClickedEvent.SafeInvokeCallback(); };
    }

    private void HandleOKButtonClicked()
    {
        okButtonAction.SafeInvokeCallback();
    }

    private void HandleCloseButtonClicked()
    {
        closeButtonAction.SafeInvokeCallback();
    }

}
