/*
 * Logs an announcement load as it runs. Initialize attaches a handler to each of the five
 * announcement signals, and Dispose removes the same handlers. To see a load's Start signal, the
 * class must be initialized before that load begins, and disposing it stops further logging.
 * Errors go to the error log with only the exception message. Progress lines show the notifier's
 * current percent and message.
 */
using Zenject;
using static InitialLoadSignal;
using System;
using UnityEngine;

public class AnnouncementSystemDebugger : IInitializable, IDisposable
{
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Start_Signal configStream_Start_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Success_Signal configStream_Success_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_End_Signal configStream_End_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Progress_Signal configStream_Progress_Signal;

    public void Initialize()
    {
        configStream_Start_Signal.Listen(OnConfigStart);
        configStream_Success_Signal.Listen(OnConfigSuccess);
        configStream_Error_Signal.Listen(OnConfigError);
        configStream_End_Signal.Listen(OnConfigEnd);
        configStream_Progress_Signal.Listen(OnConfigProgress);
    }

    public void Dispose()
    {
        configStream_Start_Signal.Unlisten(OnConfigStart);
        configStream_Success_Signal.Unlisten(OnConfigSuccess);
        configStream_Error_Signal.Unlisten(OnConfigError);
        configStream_End_Signal.Unlisten(OnConfigEnd);
        configStream_Progress_Signal.Unlisten(OnConfigProgress);
    }

    void OnConfigStart()
    {
        Debug.Log("[Announcement Setup] @START ");
    }

    void OnConfigSuccess()
    {
        Debug.Log("[Announcement Setup] @Success");
    }

    void OnConfigError(Exception ex)
    {
        Debug.LogErrorFormat("[Announcement Setup] @Error\n{0}", ex.Message);
    }

    void OnConfigEnd()
    {
        Debug.Log("[Announcement Setup] @END");
    }

    void OnConfigProgress(ProgressNotifier progress)
    {
        // Fires on every UpdateProgress call and once more when a load finishes.
        Debug.LogFormat("{0} - {1}", progress.CurrentPercent, progress.CurrentMessage);
    }
}
