/*
 * ShowWindow stores the quit action and activates the object, which runs OnEnable and attaches
 * both button listeners; HideWindow drops the action and deactivates the object, which detaches
 * them again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quit prompt: quit runs the action ShowWindow was given, cancel hides the prompt.
/// </summary>
public class SplashQuitConfirmationViewController : MonoBehaviour
{
    [Header("Component Dependencies")]
    public Button quitButton;
    public Button cancelButton;

    private Action onQuitConfirmed;

    /// <summary>
    /// Paired with OnDisable, so each activation adds the listeners once and they never stack.
    /// </summary>
    private void OnEnable()
    {
        quitButton.onClick.AddListener(HandleQuitButtonClicked);
        cancelButton.onClick.AddListener(HideWindow);
    }

    private void OnDisable()
    {
        quitButton.onClick.RemoveListener(HandleQuitButtonClicked);
        cancelButton.onClick.RemoveListener(HideWindow);
    }

    public void ShowWindow(Action onQuitConfirmed)
    {
        // Stored before activation, so any click after OnEnable finds this action.
        this.onQuitConfirmed = onQuitConfirmed;
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        onQuitConfirmed = null;
        gameObject.SetActive(false);
    }

    private void HandleQuitButtonClicked()
    {
        onQuitConfirmed.SafeInvokeCallback();
    }
}
