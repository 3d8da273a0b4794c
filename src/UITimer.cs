/*
 * Counts down to an end time on a UniRx micro coroutine, writing the remaining time to a text each
 * frame and calling onTimerExpired once when the time runs out.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using UniRx;
using UnityEngine.UI;

public class UITimer : MonoBehaviour
{
    private IEnumerator coroutineTimer;
    /// <summary>
    /// Incremented by every StopTimer; a running wrapper compares it with the value captured at
    /// start and ends at its next step once they differ. Example: StartTimer raises it to 1 and
    /// captures 1, then a later StopTimer makes it 2, so that wrapper stops.
    /// </summary>
    private int timerVersion;

    private Action<UITimer> onTimerUpdate;
    private DateTime endDateTime;

    public Text textTimer;
    public Action onTimerExpired;

    void OnDestroy()
    {
        StopTimer();
    }

    public void StartTimer(DateTime endDateTime)
    {
        StopTimer();
        SetEndDateTime(endDateTime);

        coroutineTimer = Coroutine_RunWhileCurrent(Coroutine_RefreshTimer(), timerVersion);
        MainThreadDispatcher.StartUpdateMicroCoroutine(coroutineTimer);
    }

    public void StopTimer()
    {
        timerVersion++;
        if (coroutineTimer != null)
        {
            StopCoroutine(coroutineTimer);
            coroutineTimer = null;
        }
    }

    private IEnumerator Coroutine_RunWhileCurrent(IEnumerator routine, int version)
    {
        while (version == timerVersion && routine.MoveNext())
        {
            yield return routine.Current;
        }
    }

    public void SetEndDateTime(DateTime endDateTime)
    {
        this.endDateTime = endDateTime;
    }

    public void SetTextTimer(TimeSpan remainingTime)
    {
        SetTextTimer(DateTimeUtility.ToTimeString(remainingTime));
    }

    public void SetTextTimer(string str)
    {
        if (textTimer != null)
        {
            textTimer.text = str;
        }
    }

    IEnumerator Coroutine_RefreshTimer()
    {
        var remainingTime = endDateTime.Subtract(DateTime.Now);
        // If the end time has already passed, the loop is skipped and expiry fires on the first
        // step.
        while (remainingTime.TotalSeconds > 0)
        {
            remainingTime = endDateTime.Subtract(DateTime.Now);
            SetTextTimer(remainingTime);
            if (onTimerUpdate != null)
            {
                onTimerUpdate(this);
            }
            yield return null;
        }

        coroutineTimer = null;
        onTimerExpired.SafeInvokeCallback();
        // Cleared after invoking, so a callback fires at most once per assignment.
        onTimerExpired = null;
    }
}
