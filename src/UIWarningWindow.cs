/*
 * Each button raises its own event, and the window itself takes no action. Subscribers decide what
 * OK and close lead to, even when both do the same.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player the storage permission was refused; both buttons go on.
/// </summary>
public class UIWarningWindow : MonoBehaviour
{
    [Header("Component Dependencies")]
    public Button okButton;
    public Button closeButton;

    public event Action onOKClickedEvent;
    public event Action onCloseClickedEvent;

    /// <summary>
    /// Attached only while active; OnDisable removes exactly these, so each button keeps one
    /// listener across re-enables.
    /// </summary>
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

    private void HandleOKButtonClicked()
    {
        onOKClickedEvent.SafeInvokeCallback();
    }

    private void HandleCloseButtonClicked()
    {
        onCloseClickedEvent.SafeInvokeCallback();
    }
}
