/*
 * Presents the lose window. It raises a C# event when the back-to-environment button is clicked,
 * and offers setters that a controller calls to fill and move the checkpoint progress bar, switch
 * the button on or off, fire the window's enter or exit animator trigger and play the lose sound.
 * It keeps no game state of its own, so every value it shows comes from the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CanvasGUILoseEventView : PrefabBasedMono
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    public event Action onBackToEnvironmentButtonClicked;

    // EXPOSED INSPECTOR FIELDS
    public GUIProgressBarWithCheckPoints progressBarWCheckPoints;
    public Animator loseWindowAnimator;
    public Button buttonBackToEnvironment;

    public AudioEffectPlayer loseAudioPlayer;

    // PRIVATE AND PROTECTED FIELDS
    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    public override void Reset()
    {
    }

    private void Start()
    {
        buttonBackToEnvironment.onClick.AddListener(HandleOnBackToEnvironmentButtonClicked);
    }

    private void OnDestroy()
    {
        buttonBackToEnvironment.onClick.RemoveListener(HandleOnBackToEnvironmentButtonClicked);
    }

    // PUBLIC METHODS
    private void HandleOnBackToEnvironmentButtonClicked()
    {
        // The null check keeps a click with no subscriber from throwing.
        if (onBackToEnvironmentButtonClicked != null)
        {
            onBackToEnvironmentButtonClicked();
        }
    }

    public void SetupProgressBarData(ProgressCheckPointViewData progressData)
    {
        progressBarWCheckPoints.SetData(progressData);
    }

    public void SetButtonBackToEnvironment(bool enabled)
    {
        buttonBackToEnvironment.interactable = enabled;
    }

    public void SetLoseWindowAnimation(bool enter)
    {
        if (enter)
        {
            loseWindowAnimator.SetTrigger("Trigger-Enter");
        }
        else
        {
            loseWindowAnimator.SetTrigger("Trigger-Exit");
        }
    }

    public void SetProgressBarValue(float value)
    {
        progressBarWCheckPoints.SetValue(value);
    }

    public void PlayLoseAudio()
    {
        // The audio player is optional in the prefab, so when it is unassigned this call does
        // nothing.
        if (loseAudioPlayer == null)
        {
            // No need to set the audio player, do nothing
            return;
        }

        loseAudioPlayer.PlayAudio();
    }

    // STATIC METHODS
    // PRIVATE AND PROTECTED METHODS
}
