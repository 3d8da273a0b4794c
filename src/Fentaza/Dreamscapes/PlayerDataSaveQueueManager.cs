/*
 * Runs player-data save actions on Unity's main thread, with one tracked stream per key. Failures
 * are retried, and progress, failure and finish are reported through global signals.
 * CallSaveAction posts the work to the main-thread dispatcher. There, an earlier stream for the
 * same key is disposed, the progress signal fires, and the action is wrapped in a UniRx observable
 * with error retry. When the stream ends, a second post fires the finish signal and drops the key
 * from the dictionary that IsSaveStreamRunning reads. Initialize must run before the other
 * members, since it creates that dictionary.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CotcSdk;
using Facebook.Unity;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Fentaza.Analytics;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

public class PlayzerDataResolver
{
    [Zenject.Inject]
    Fentaza.Dreamscapes.PlayerDataManager playerDataManager;
    [Zenject.Inject]
    Fentaza.CloudSave.ICloudSaveService cloudSaveService;
    [Zenject.Inject]
    Fentaza.Dreamscapes.BookKeepingLoadData bookKeepingLoadData;

    public void ResolvePlayerData()
    {
    }

}

namespace Fentaza.Dreamscapes
{
    public class PlayerDataSaveQueueManager : IInitializable, IDisposable
    {
        /// <summary>
        /// Used both as the retry limit passed to OnErrorRetry and as the threshold that separates
        /// a retry warning from the final failure.
        /// </summary>
        private const int MAX_RETRY_COUNT = 5;

        [Inject] BookKeepingLoadData bookKeepingLoadData;
        [Inject] GlobalSignal.SaveLoadFailSignal saveLoadFailSignal;
        [Inject] GlobalSignal.SaveLoadProgressSignal saveLoadProgressSignal;
        [Inject] GlobalSignal.SaveLoadFinishSignal saveLoadFinishSignal;

        /// <summary>
        /// Live save subscriptions by key. An entry exists from the moment a save starts on the
        /// main thread until its Finally callback removes it, so the count drives
        /// IsSaveStreamRunning.
        /// </summary>
        private Dictionary<string, IDisposable> saveStream;

        public bool IsSaveStreamRunning
        {
            get { return saveStream.Count > 0; }
        }

        public void Initialize()
        {
            saveStream = new Dictionary<string, IDisposable>();
        }

        public void Dispose()
        {
            // Disposing each subscription ends any pending save. The null check covers Dispose
            // being called without a prior Initialize.
            if (saveStream != null && saveStream.Count > 0)
            {
                foreach (var item in saveStream)
                {
                    item.Value.Dispose();
                }
                saveStream.Clear();
            }
        }

        public void CallSaveAction(string key, Action saveAction, bool force = false)
        {
            // force skips the loaded-data gate, so a save can happen before loading has finished.
            if (!force)
            {
                // Do not save if player data has not yet loaded when game start
                // bookKeepingLoadData.playerDataLoadedProperly must be true result of all loaders executions
                if (!bookKeepingLoadData.playerDataLoadedProperly)
                    return;
            }
            if (saveAction == null)
                return;
            // Captured by the retry callback, so it counts failures across all attempts of this
            // one call and starts again at zero for the next call.
            int tryCount = 0;

            // Everything below runs later on the main thread, not inside this call, so the
            // dictionary is only changed there.
            MainThreadDispatcher.Post((obj) =>
            {
                // A newer save for the same key supersedes an earlier one: the earlier non-null
                // subscription is disposed and removed before the new one is added.
                if (saveStream.ContainsKey(key))
                {
                    if (saveStream[key] != null)
                    {
                        saveStream[key].Dispose();
                        saveStream.Remove(key);
                    }
                }

                saveLoadProgressSignal.Fire(key, AnalyticsConst.SaveLoadType.SAVE);

                // The key is registered before the stream is built and subscribed, so it already
                // counts as running while the first attempt executes.
                saveStream.Add(key, null);
                saveStream[key] = Observable.Create<Unit>(
                  (obs) =>
                  {
                      // A throw from saveAction becomes OnError, which triggers the retry handler.
                      // A normal return emits one value and completes the stream.
                      try
                      {
                          saveAction();
                          obs.OnNext(Unit.Default);
                          obs.OnCompleted();
                      }
                      catch (Exception ex)
                      {
                          obs.OnError(ex);
                      }
                      return Disposable.Empty;
                  }).OnErrorRetry((Exception err) =>
                  {
                      // Example: the fifth failure makes tryCount 5, equal to MAX_RETRY_COUNT, so
                      // the fail signal fires and the error is logged. Failures one to four only
                      // log a retry warning.
                      tryCount++;
                      if (tryCount >= MAX_RETRY_COUNT)
                      {
                          saveLoadFailSignal.Fire(key, AnalyticsConst.SaveLoadType.SAVE);
                          OnErrorSave(key, err);
                      }
                      else
                      {
                          OnRetrySave(key, tryCount);
                      }
                  }, MAX_RETRY_COUNT, TimeSpan.FromMilliseconds(20))
                  .Finally(() =>
                  {
                      // Removal and the finish signal are posted to the main thread, which keeps
                      // every dictionary change there, whatever thread ends the stream.
                      MainThreadDispatcher.Post((obj2) =>
                      {
                          saveLoadFinishSignal.Fire(key, AnalyticsConst.SaveLoadType.SAVE);
                          saveStream.Remove(key);
                      }, null);
                  }).Subscribe
                  ();
            }, null);
        }

        void OnRetrySave(string key, int tryCount)
        {
            Debug.LogWarning("Retry Save " + key + " " + tryCount + "/" + MAX_RETRY_COUNT);
        }

        void OnErrorSave(string key, System.Exception ex)
        {
            Debug.LogError("Failed Save " + key + "\n" + ex.StackTrace);
        }
    }
}
