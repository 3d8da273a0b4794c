/*
 * Brings the locally stored level files in line with a level list and then records the manifest in
 * the bookkeeping data. Levels are copied either from bundled resources or from the server. For
 * the server, each entry without a stored file gets one GET request; the requests run one at a
 * time, and the responses are collected into a dictionary keyed by level ID. Everything is then
 * saved through LevelConfigManager before the config is applied. Progress and failures go to the
 * loading screen through injected signals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using AssetBundles;
using SA.Foundation.Templates;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Zenject;
using Fentaza.Dreamscapes;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;


public class PatchLevelDataManifestSystem
{
    [Inject] private RemoteAssetsConfig remoteAssetsConfig;
    [Inject] private LocalConfigManager localConfigManager;
    [Inject] private LevelConfigManager levelConfigManager;
    [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private BookKeepingAnalyticsData bookKeepingAnalyticsData;
    [Inject] private AppEnvironmentData appEnvironmentData;

    [Inject] private InitialLoadSignal.PatchSystemSignal.ConfigStream_Progress_Signal configStream_Progress_Signal;
    [Inject] private InitialLoadSignal.PatchSystemSignal.ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject] private GlobalSignal.LevelCheckStartSignal levelCheckStartSignal;
    [Inject] private GlobalSignal.LevelUpdateRetrySignal levelUpdateRetrySignal;
    [Inject] private GlobalSignal.LevelUpdateConditionSignal levelUpdateConditionSignal;
    [Inject] private PeriodicChallengeSignal.PeriodicLevelCheckResultSignal periodicLevelCheckResultSignal;

    /// <summary>
    /// Shared notifier that UpdateProgress refreshes and sends with each progress signal.
    /// </summary>
    private ProgressNotifier progress;

    /// <summary>
    /// These are passed to OnErrorRetry as the attempt count and the delay between attempts. The
    /// retry dialog appears when the local failure counter reaches MAX_RETRY_FETCH.
    /// </summary>
    private const float INTERVAL_RETRY_FETCH = 0.1f;
    private const int MAX_RETRY_FETCH = 10;

    public PatchLevelDataManifestSystem()
    {
        progress = new ProgressNotifier(max: 100, min: 0, message: string.Empty);
    }

    /// <summary>
    /// Fills gaps from bundled TextAssets instead of the network: every manifest level without a
    /// stored entry is copied by ID from Resources. The manifest is then applied however many were
    /// found.
    /// </summary>
    public void SaveMissingLevelDataFromResources(AppConfigUnified appConfig)
    {
        // Test Level Caching From Resources
        var saveMissingLevelObj = appConfig.levels.FindAll(x => !levelConfigManager.LevelDataExists(x.levelID));

        for (var i = 0; i < saveMissingLevelObj.Count; i++)
        {
            try
            {
                var levelId = saveMissingLevelObj[i].levelID;
                // For a level missing from Resources, Load returns null and .text throws
                // NullReferenceException. The empty catch absorbs it, so the loop moves on to the
                // next level.
                var levelContent = Resources.Load<TextAsset>("Data/Hashed-Levels/" + levelId).text;
                levelConfigManager.SaveLevelData(levelId, levelContent);
            }
            catch (NullReferenceException)
            { }
        }
        ApplyLevelConfig(appConfig);
    }

    /// <summary>
    /// Fires the check-start signal, then either skips the download as player data requires and
    /// records FAIL, or records SUCCESS and runs download, save and apply in sequence. The result
    /// emits the same config on completion, or passes on the chain's error.
    /// </summary>
    public IObservable<AppConfigUnified> DownloadAndSaveMissingLevels(AppConfigUnified appConfig)
    {
        levelCheckStartSignal.Fire();

        if (bookKeepingPlayerData.ShouldDownloadMissingLevels == false)
        {
            bookKeepingAnalyticsData.levelUpdateCondition = AnalyticsConst.LevelUpdateCondition.FAIL;
            levelUpdateConditionSignal.Fire();
            // Skipping still emits the config, so callers continue down the same pipeline, but on
            // this path the manifest is not applied to bookkeeping.
            return Observable.Return<AppConfigUnified>(appConfig);
        }

        bookKeepingAnalyticsData.levelUpdateCondition = AnalyticsConst.LevelUpdateCondition.SUCCESS;
        levelUpdateConditionSignal.Fire();

        // The SelectMany result selectors pair each stage's output. Only completion matters, since
        // the subscriber below ignores the values.
        var query = DownloadNewLevelObjectStream(appConfig.levels)
                    .SelectMany(newLevelObject => SaveNewLevelFileStream(newLevelObject), (newLevelObject, newLevelFile) => new { newLevelObject, newLevelFile })
                    .SelectMany(a => ApplyLevelConfigStream(appConfig), (a, applyLevelManifest) => applyLevelManifest);

        // The wrapper hands the caller the original config instead of the apply stage's Unit.
        // SetLevelUpdateResult(true) is recorded only when the whole chain completes.
        return Observable.Create<AppConfigUnified>(obs =>
        {
            query.Subscribe(_ => { }
            , error =>
            {
                obs.OnError(error);
            }
            , () =>
            {
                bookKeepingAnalyticsData.SetLevelUpdateResult(true);
                obs.OnNext(appConfig);
                obs.OnCompleted();
            });

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Downloads and saves the given reward levels without applying a manifest or firing the
    /// update-condition signal. It emits true when at least one new level was saved and false when
    /// all were already stored.
    /// </summary>
    public IObservable<bool> DownloadAndSaveMissingLevels(List<LevelRewardData> levelRewardData)
    {
        
        levelCheckStartSignal.Fire();

        IObservable<bool> stream = DownloadNewLevelObjectStream(levelRewardData)
           .SelectMany(newLevelObject => SaveNewLevelFileStream(newLevelObject), (newLevelObject, newLevelFile) => newLevelFile);

        return stream;
    }

    /// <summary>
    /// Deletes the stored files of levels in the old config that the new config lacks. Contains
    /// compares by the model's Equals, so a level counts as kept only when an equal entry is in the
    /// new list.
    /// </summary>
    private IObservable<Unit> CleanUpUnusedLevelObjectStream(AppConfigUnified oldConfig, AppConfigUnified newConfig)
    {
        Debug.Log("[SOLLERIO: Level Patch] Clean Up Unused Level");
        var toRemovedList = oldConfig.levels.FindAll(x => !newConfig.levels.Contains(x));
        var count = toRemovedList.Count;
        for (var i = 0; i < count; i++)
        {
            levelConfigManager.RemoveLevelData(toRemovedList[i].levelID);
        }

        return Observable.ReturnUnit();
    }

    /// <summary>
    /// Builds one deferred GET per manifest level not yet stored. It emits a single dictionary of
    /// level ID to response text once the success count reaches the number of missing levels.
    /// Nothing is fetched until the result is subscribed, because all the work sits inside
    /// Observable.Create.
    /// </summary>
    private IObservable<Dictionary<string, string>> DownloadNewLevelObjectStream(List<LevelDataManifestModel> levelDataModelList)
    {
        return Observable.Create<Dictionary<string, string>>(obs =>
        {
            var newLevelDataRawList = new Dictionary<string, string>();
            var newLevelDataList = levelDataModelList.FindAll(x => !levelConfigManager.LevelDataExists(x.levelID));
            var fetchObservables = new List<IObservable<string>>();
            var maxIteration = newLevelDataList.Count;
            var operationCount = 0;
            int retryCount = 0;

            if (maxIteration > 0)
            {
                bookKeepingAnalyticsData.SetLevelUpdateAvailable(true, false);
            }
            else
            {
                bookKeepingAnalyticsData.SetLevelUpdateAvailable(false, false);
            }

            Debug.Log("Download New Levels " + maxIteration);
            if (maxIteration > 0)
            {
                for (var i = 0; i < maxIteration; i++)
                {
                    var loopIndex = i;
                    var levelId = newLevelDataList[i].levelID;

                    if (levelConfigManager.LevelDataExists(levelId)) { continue; }

                    var url = remoteAssetsConfig.GetLevelDataURL(newLevelDataList[i]);
                    var request = ObservableWWW.Get(url);
                    request = request.Do(result =>
                    {
                        // Removing a finished request keeps it out of the list that the retry
                        // button resubmits, so a retry only reissues requests that have not yet
                        // succeeded.
                        fetchObservables.Remove(request);
                        operationCount++;
                        // Each success resets the shared counter, so the dialog limit counts
                        // failures since the last success across all requests.
                        retryCount = 0;

                        if (newLevelDataRawList.ContainsKey(levelId))
                        {
                            Debug.LogErrorFormat("<color=yellow>[SOLLERIO:Level]</color> Level Data Key Error [{0}] : Duplicate Level Detected", levelId);
                        }
                        else
                        {
                            // The integer division runs before the float conversion: after 1 of 3
                            // requests this gives 100 / 3 = 33, and after the last it gives 100.
                            float progressValue = (operationCount * 100) / maxIteration;

                            var message = LocalizationWrapper.GetSplashTranslation("INIT_DOWNLOAD_LEVEL_UPDATE");
                            message = string.Format(message, progressValue);
                            UpdateProgress(operationCount, maxIteration, message);

                            newLevelDataRawList.Add(levelId, result);
                        }

                        // Completion is counted rather than tracked per ID; a duplicate ID still
                        // increments operationCount but keeps the first response.
                        if (operationCount >= maxIteration)
                        {
                            // NOTE on complete do not need stop loading screen
                            obs.OnNext(newLevelDataRawList);
                            obs.OnCompleted();
                        }

                    });
                    // This callback runs on every failure before the request is retried after the
                    // delay. Once the shared counter hits MAX_RETRY_FETCH, the loading screen gets
                    // an error with a retry button instead of a silent retry.
                    request = request.OnErrorRetry((System.Exception error) =>
                    {
                        retryCount++;
                        if (retryCount >= MAX_RETRY_FETCH)
                        {
                            var errorData = new InitialLoadError(error, true).WithCustomMessage(LocalizationWrapper.GetTranslation("UI-new/system/window/info_retry_connection"));
                            errorData.AddButton("UI-new/general/button/retry", () =>
                            {
                                // NOTE Fire level log retry event
                                levelUpdateRetrySignal.Fire();

                                retryCount = 0;
                                // The retry button resubscribes, one at a time, to every request
                                // still in the list. Successes feed the same dictionary and
                                // counter, so the original observer can still complete.
                                Observable.Merge(fetchObservables, 1).Retry(1).Subscribe();
                            }, InitialLoadErrorButtonData.ButtonType.YES);

                            configStream_Error_Signal.Fire(errorData);
                        }
                        else { /* Internal Retry */ }
                    }, MAX_RETRY_FETCH, TimeSpan.FromSeconds(INTERVAL_RETRY_FETCH));

                    fetchObservables.Add(request);
                }

                // A maximum concurrency of 1 makes Merge subscribe to the requests one after
                // another in list order. The values are ignored here because the results arrive
                // through the Do callbacks.
                Observable.Merge(fetchObservables, 1).Subscribe();
            }
            else
            {
                // With nothing to fetch, an empty dictionary is emitted at once, so the chain
                // still reaches save and apply.
                obs.OnNext(newLevelDataRawList);
                obs.OnCompleted();
            }

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Same download and retry flow as the manifest overload, but the URL is built from the reward
    /// level's ID string.
    /// </summary>
    private IObservable<Dictionary<string, string>> DownloadNewLevelObjectStream(List<LevelRewardData> levelRewardData)
    {
        return Observable.Create<Dictionary<string, string>>(obs =>
        {
            var newLevelDataRawList = new Dictionary<string, string>();
            var newLevelDataList = levelRewardData.FindAll(x => !levelConfigManager.LevelDataExists(x.levelID));
            var fetchObservables = new List<IObservable<string>>();
            var maxIteration = newLevelDataList.Count;
            var operationCount = 0;
            int retryCount = 0;

            if (maxIteration > 0)
            {
                bookKeepingAnalyticsData.SetLevelUpdateAvailable(true, false);
            }
            else
            {
                bookKeepingAnalyticsData.SetLevelUpdateAvailable(false, false);
            }

            Debug.Log("Download New Levels " + maxIteration);
            if (maxIteration > 0)
            {
                for (var i = 0; i < maxIteration; i++)
                {
                    var loopIndex = i;
                    var levelId = newLevelDataList[i].levelID;

                    if (levelConfigManager.LevelDataExists(levelId)) { continue; }

                    var url = remoteAssetsConfig.GetLevelDataURL(newLevelDataList[i].levelID);
                    var request = ObservableWWW.Get(url);
                    request = request.Do(result =>
                    {
                        fetchObservables.Remove(request);
                        operationCount++;
                        retryCount = 0;

                        if (newLevelDataRawList.ContainsKey(levelId))
                        {
                            Debug.LogErrorFormat("<color=yellow>[SOLLERIO:Level]</color> Level Data Key Error [{0}] : Duplicate Level Detected", levelId);
                        }
                        else
                        {
                            float progressValue = (operationCount * 100) / maxIteration;

                            var message = LocalizationWrapper.GetSplashTranslation("INIT_DOWNLOAD_LEVEL_UPDATE");
                            message = string.Format(message, progressValue);
                            UpdateProgress(operationCount, maxIteration, message);

                            newLevelDataRawList.Add(levelId, result);
                        }

                        if (operationCount >= maxIteration)
                        {
                            // NOTE on complete do not need stop loading screen
                            obs.OnNext(newLevelDataRawList);
                            obs.OnCompleted();
                        }

                    });
                    request = request.OnErrorRetry((System.Exception error) =>
                    {
                        retryCount++;
                        if (retryCount >= MAX_RETRY_FETCH)
                        {
                            var errorData = new InitialLoadError(error, true).WithCustomMessage(LocalizationWrapper.GetTranslation("UI-new/system/window/info_retry_connection"));
                            errorData.AddButton("UI-new/general/button/retry", () =>
                            {
                                // NOTE Fire level log retry event
                                levelUpdateRetrySignal.Fire();

                                retryCount = 0;
                                Observable.Merge(fetchObservables, 1).Retry(1).Subscribe();
                            }, InitialLoadErrorButtonData.ButtonType.YES);

                            configStream_Error_Signal.Fire(errorData);
                        }
                        else { /* Internal Retry */ }
                    }, MAX_RETRY_FETCH, TimeSpan.FromSeconds(INTERVAL_RETRY_FETCH));

                    fetchObservables.Add(request);
                }

                Observable.Merge(fetchObservables, 1).Subscribe();
            }
            else
            {
                obs.OnNext(newLevelDataRawList);
                obs.OnCompleted();
            }

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Writes every downloaded level through LevelConfigManager and emits whether anything was new;
    /// an empty dictionary saves nothing and emits false.
    /// </summary>
    private IObservable<bool> SaveNewLevelFileStream(Dictionary<string, string> newLevels)
    {
        Debug.Log("[SOLLERIO: Level Patch] Saving New Level");

        foreach (var newLevelItem in newLevels)
        {
            levelConfigManager.SaveLevelData(newLevelItem.Key, newLevelItem.Value);
        }

        var resultFlag = newLevels.Count > 0;
        return Observable.Return<bool>(resultFlag);
    }

    private IObservable<Unit> ApplyLevelConfigStream(AppConfigUnified appConfig)
    {
        ApplyLevelConfig(appConfig);
        return Observable.ReturnUnit();
    }

    /// <summary>
    /// Replaces the bookkeeping manifest with the config's level list and records the config
    /// version. Once that list is non-empty, LevelDataLoader reads stored files instead of bundled
    /// levels.
    /// </summary>
    private void ApplyLevelConfig(AppConfigUnified appConfig)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("[SOLLERIO: Level Patch] Apply level data manifest to bookkeeping");
        }

        bookKeepingLoadData.levelDataManifestContainer = appConfig.levels;
        appEnvironmentData.configVersion = appConfig.ver.configVersion;
    }

    /// <summary>
    /// Value and total are the completed and total request counts, not a percentage.
    /// </summary>
    private void UpdateProgress(int value, int total, string message)
    {
        progress.Update(value, total, message);
        configStream_Progress_Signal.Fire(progress);
    }
}
