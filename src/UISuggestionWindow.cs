/*
 * Each button click is passed on to its own event, and the window acts on neither. Listeners are
 * attached only while the object is active, so a hidden window raises nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Suggests granting the storage permission in the app settings, or going on without it.
/// </summary>
public class UISuggestionWindow : MonoBehaviour
{
    [Header("Component Dependencies")]
    public Button gotoSettingsButton;
    public Button closeButton;

    public event Action onGotoSettingsClickedEvent;
    public event Action onCloseClickedEvent;

    /// <summary>
    /// Removed in OnDisable, so enabling the window again does not add duplicate listeners.
    /// </summary>
    private void OnEnable()
    {
        gotoSettingsButton.onClick.AddListener(HandleGotoSettingsButtonClicked);
        closeButton.onClick.AddListener(HandleCloseButtonClicked);
    }

    private void OnDisable()
    {
        gotoSettingsButton.onClick.RemoveListener(HandleGotoSettingsButtonClicked);
        closeButton.onClick.RemoveListener(HandleCloseButtonClicked);
    }

    private void HandleGotoSettingsButtonClicked()
    {
        onGotoSettingsClickedEvent.SafeInvokeCallback();
    }

    private void HandleCloseButtonClicked()
    {
        onCloseClickedEvent.SafeInvokeCallback();
    }
}
