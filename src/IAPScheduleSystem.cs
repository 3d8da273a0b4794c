/*
 * Deserializes the level offer schedule shipped with the app into bookkeeping, and reports each
 * stage through the injected config-stream signals. Calling LoadLocalIAPSchedule fires the start
 * signal and the first progress step at once. The load itself runs on subscription, and success
 * and failure both finish with the completed step and the end signal.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zenject;
using Progress = InitialLoadConstant.IAPLocalScheduleLoadProgressEnum;
using SigName = InitialLoadSignal.LoadIAPLocalScheduleSystemSignal;

/// <summary>
/// Loads the level-based offer schedule shipped with the app into bookkeeping, where the main menu
/// picks the offers for the player's level.
/// </summary>
public class IAPScheduleSystem
{
    private const string LEVEL_SCHEDULE_PATH = "Global Settings/IAP-Level-Schedule";

    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private AssetLoader assetLoader;

    [Inject] private SigName.ConfigStream_Start_Signal configStream_Start_Signal;
    [Inject] private SigName.ConfigStream_Success_Signal configStream_Success_Signal;
    [Inject] private SigName.ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject] private SigName.ConfigStream_Progress_Signal configStream_Progress_Signal;
    [Inject] private SigName.ConfigStream_End_Signal configStream_End_Signal;

    /// <summary>
    /// Shared by LoadLocalIAPSchedule and UpdateProgress; it must be created before the first
    /// UpdateProgress call, which reads it.
    /// </summary>
    private ProgressNotifier progress;

    /// <summary>
    /// Emits once and completes; a missing or unreadable schedule fires the error signal and errors.
    /// </summary>
    public IObservable<Unit> LoadLocalIAPSchedule()
    {
        configStream_Start_Signal.Fire();
        progress = new ProgressNotifier((int)Progress.COUNT, 0, Progress.INIT_LOCAL_IAP_SCHEDULE.ToString());
        UpdateProgress(Progress.INIT_LOCAL_IAP_SCHEDULE.ToString());

        // The steps inside run only when the returned observable is subscribed, not when this
        // method is called.
        return Observable.Create<Unit>(obs =>
        {
            try
            {
                UpdateProgress(Progress.LOAD_LOCAL_OFFER.ToString());
                TextAsset schedule = assetLoader.LoadResources<TextAsset>(LEVEL_SCHEDULE_PATH);

                UpdateProgress(Progress.LOAD_LEVEL_SCHEDULE.ToString());
                bookKeepingLoadData.iapScheduleLevelData = JsonConvert.DeserializeObject<List<IAPScheduleLevelData>>(schedule.text);
                configStream_Success_Signal.Fire();
            }
            catch (Exception ex)
            {
                // Returning here skips OnNext and OnCompleted, but the finally block still runs
                // before the return completes.
                configStream_Error_Signal.Fire(ex);
                obs.OnError(ex);
                return Disposable.Empty;
            }
            finally
            {
                progress.Complete(Progress.INIT_LOCAL_IAP_SCHEDULE_COMPLETED.ToString());
                configStream_Progress_Signal.Fire(progress);
                configStream_End_Signal.Fire();
            }

            obs.OnNext(Unit.Default);
            obs.OnCompleted();
            return Disposable.Empty;
        });
    }

    private void UpdateProgress(string message)
    {
        // A full load makes three calls (INIT_LOCAL_IAP_SCHEDULE, LOAD_LOCAL_OFFER,
        // LOAD_LEVEL_SCHEDULE), each adding one step and republishing the same notifier.
        progress.Increment(1, message);
        configStream_Progress_Signal.Fire(progress);
    }
}
