/*
 * Watches the current periodic challenge's remaining time frame by frame, starting when the
 * component starts. When the time reaches zero, it opens an expiry modal once. Both of the modal's
 * callbacks load the "04-Environment" scene through the loading screen. The coroutine is driven by
 * UniRx's MainThreadDispatcher, and OnDestroy sets a flag that ends its loop.
 */
using System.Collections;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

public class PeriodicChallengeTimeChecker : MonoBehaviour
{
    [Inject] UIEvent uiEvent;
    [Inject] SetModalSignal _setModalSignal;
    [Inject] PeriodicChallengeSystem periodicChallengeSystem;
    [Inject] ZenjectSceneLoader sceneLoader;

    /// <summary>
    /// Makes sure this component opens the modal only once.
    /// </summary>
    bool isExpired;

    IEnumerator coroutineEventTimer;
    /// <summary>
    /// Set in OnDestroy and checked on every frame of the loop, so polling stops after the object
    /// is destroyed.
    /// </summary>
    bool objectDestroyed = false;


    void Start()
    {
        StartEventTimer();
    }

    private void OnDestroy()
    {
        StopEventTimer();
        objectDestroyed = true;
    }

    void StartEventTimer()
    {
        StopEventTimer();

        coroutineEventTimer = Coroutine_RefreshEventTimer();
        UniRx.MainThreadDispatcher.StartUpdateMicroCoroutine(coroutineEventTimer);
    }

    void StopEventTimer()
    {
        if (coroutineEventTimer != null)
        {
            StopCoroutine(coroutineEventTimer);
            coroutineEventTimer = null;
        }
    }

    /// <summary>
    /// Ends at once if there is no current challenge. If the time has already run out when it
    /// starts, the loop is skipped and expiry fires immediately. If the current challenge becomes
    /// null partway through, the loop breaks while time is still left, so no expiry fires.
    /// </summary>
    IEnumerator Coroutine_RefreshEventTimer()
    {
        if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
        {
            System.TimeSpan remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();

            while (remainingTimeSpan.TotalSeconds > 0)
            {
                if (objectDestroyed == true) break;

                if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
                {
                    remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();
                }
                else
                {
                    break;
                }

                yield return null;
            }

            // Fires only when time actually ran out, not when the loop ended because the object
            // was destroyed or the challenge was cleared.
            if (remainingTimeSpan.TotalSeconds <= 0)
            {
                OnTimerExpired();
            }
        }

        StopEventTimer();
    }

    void OnTimerExpired()
    {
        if (isExpired == false)
        {
            isExpired = true;

            // Passes BackToEnvironment as both the first and the last callback of the modal.
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-periodic-challenge-expired", BackToEnvironment, null, BackToEnvironment));
        }
    }

    void BackToEnvironment()
    {
        SceneLoaderWrapper.LoadLoadingScreenToScene("04-Environment", sceneLoader);
    }
}
