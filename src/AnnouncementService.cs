/*
 * Loads the session's announcements and routes them into game state. StartDownloadAnnouncements
 * runs ClientStream, which works in stages. It fetches a manifest, decrypts it if needed and
 * parses it, then picks the entry dated to the server day or a custom day. It downloads each
 * announcement JSON listed there, builds AnnouncementData, keeps what the player should see today,
 * and routes each item by its action type. Every stage calls UpdateProgress on the shared
 * notifier, so StartDownloadAnnouncements must create that notifier before any stage runs, and
 * signals report the run to listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using AnnouncementLoadProgressEnum = InitialLoadConstant.AnnouncementLoadProgressEnum;
using PlayFab;
using PlayFab.ClientModels;
using Zenject;
using static InitialLoadSignal;
using Newtonsoft.Json;
using Fentaza.Dreamscapes;

public class AnnouncementService
{
    [Inject]
    BookKeepingLoadData bookKeepingLoadData;
    [Inject]
    BookKeepingAnalyticsData bookKeepingAnalyticsData;
    [Inject]
    PlayerDataManager playerDataManager;
    [Inject]
    PlayerIAPDataMutator playerIAPDataMutator;
    [Inject]
    GlobalWinStreakRewardSystem globalWinStreakRewardSystem;
    [Inject]
    GlobalWinLevelRewardSystem globalWinLevelRewardSystem;
    [Inject]
    PeriodicChallengeSystem periodicChallengeSystem;

    [Inject]
    AnnouncementConfigUtil announcementConfigUtil;
    [Inject]
    SollerioCrypto crypto;
    [Inject]
    AssetLoader assetLoader;

    [Inject]
    AnnouncementSystemSignal.ConfigStream_Start_Signal configStream_Start_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Success_Signal configStream_Success_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Error_Signal configStream_Error_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_Progress_Signal configStream_Progress_Signal;
    [Inject]
    AnnouncementSystemSignal.ConfigStream_End_Signal configStream_End_Signal;

    /// <summary>
    /// StartDownloadAnnouncements creates this anew on each call, and UpdateProgress advances it; a
    /// stage called before it is set would find it null.
    /// </summary>
    ProgressNotifier progress;
    /// <summary>
    /// Start fires and progress resets as soon as this is called, but ClientStream only runs once
    /// the returned stream is subscribed. The Finally block completes the progress and fires End
    /// whether ClientStream completed or failed. On failure, the Error signal and the caller's
    /// OnError come from the error handler.
    /// </summary>
    public IObservable<Unit> StartDownloadAnnouncements()
    {
        configStream_Start_Signal.Fire();
        progress = new ProgressNotifier(11, 0, AnnouncementLoadProgressEnum.INIT_LOAD_ANNOUNCEMENT.ToString());
        UpdateProgress(AnnouncementLoadProgressEnum.INIT_LOAD_ANNOUNCEMENT.ToString());

        return Observable.Create<Unit>((obs) =>
        {
            ClientStream()
            .Finally(() =>
            {
                progress.Complete(AnnouncementLoadProgressEnum.INIT_LOAD_ANNOUNCEMENT_COMPLETE.ToString());
                configStream_Progress_Signal.Fire(progress);
                configStream_End_Signal.Fire();

                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }).Subscribe(_ =>
            {
                configStream_Success_Signal.Fire();
            }, ex =>
            {
                configStream_Error_Signal.Fire(ex);
                obs.OnError(ex);
            });

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Chains the network and parse steps. Each SelectMany pairs the new value with the previous
    /// one in an anonymous object, and the last selector keeps only the built AnnouncementData. A
    /// null manifest entry flows on as an empty list, which gives an empty AnnouncementData.
    /// </summary>
    IObservable<AnnouncementData> DownloadAnnouncements()
    {
        return DownloadAnnouncementManifestData()
        .SelectMany((manifestRawData) =>
        {
            return ProcessAnnouncementManifestData(manifestRawData)
            .Select(announcementManifestData => new { manifestRawData, announcementManifestData });
        })
        .SelectMany(a =>
        {
            return DownloadAnnouncementDataFromManifest(a.announcementManifestData)
            .Select(announcementRawData => new { a, announcementRawData });
        })
        .SelectMany(a =>
        {
            return CreateAnnouncementDataNew(a.announcementRawData);
        },
        (a, announcementData) => announcementData);
    }

    /// <summary>
    /// Runs the same filter-and-apply chain as ClientStream, fed by LoadFromLocalAnnouncement,
    /// which supplies an empty AnnouncementData.
    /// </summary>
    IObservable<Unit> EditorStream()
    {
        return LoadFromLocalAnnouncement()
        .SelectMany((announcementData) =>
        {
            return FilterAnnouncementData(announcementData)
            .Select(filteredAnnouncementData => new { announcementData, filteredAnnouncementData });
        })
        .SelectMany(a =>
        {
            return ApplyAnnouncementData(a.filteredAnnouncementData);
        }, (a, loadAnnouncementData) =>
        {
            return loadAnnouncementData;
        });
    }

    /// <summary>
    /// This is the path StartDownloadAnnouncements subscribes to: downloaded announcements are
    /// filtered for today, then applied, and the result is the Unit from ApplyAnnouncementData.
    /// </summary>
    IObservable<Unit> ClientStream()
    {
        return DownloadAnnouncements()
        .SelectMany((announcementData) =>
        {
            return FilterAnnouncementData(announcementData)
            .Select(filteredAnnouncementData => new { announcementData, filteredAnnouncementData });
        })
        .SelectMany(a =>
        {
            return ApplyAnnouncementData(a.filteredAnnouncementData);
        }, (a, loadAnnouncementData) =>
        {
            return loadAnnouncementData;
        });
    }

    /// <summary>
    /// Wraps a single GET of the manifest URL and passes the response body on as one string; an
    /// error is rethrown as a plain Exception carrying only its message.
    /// </summary>
    IObservable<string> DownloadAnnouncementManifestData()
    {
        UpdateProgress(AnnouncementLoadProgressEnum.START_DOWNLOAD_TITLE_NEWS.ToString());
        return Observable.Create<string>((obs) =>
        {
            ObservableWWW.Get(announcementConfigUtil.ManifestURL)
            .Subscribe((obj) =>
            {
                obs.OnNext(obj);
                obs.OnCompleted();
            }, (err) =>
            {
                obs.OnError(new Exception(err.Message));
            });

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Decrypts and deserializes synchronously, then returns the stream that picks one manifest
    /// entry by date.
    /// </summary>
    IObservable<AnnouncementManifestData> ProcessAnnouncementManifestData(string manifestContent)
    {
        string decryptedData = DecryptAnnouncementManifestData(manifestContent);
        List<AnnouncementManifestData> announcementManifestDataList = CreateAnnouncementManifestData(decryptedData);
        return FilterAnnouncementManifestData(announcementManifestDataList);
    }

    /// <summary>
    /// Returns the content unchanged when encryption is off; otherwise it treats the content as
    /// Base64 and decrypts it with crypto.
    /// </summary>
    string DecryptAnnouncementManifestData(string manifestContent)
    {
        UpdateProgress(AnnouncementLoadProgressEnum.START_DOWNLOAD_TITLE_NEWS.ToString());
        if (!announcementConfigUtil.IsUsingEncryption)
        {
            return manifestContent;
        }
        else
        {
            string decryptedData = crypto.DecryptFromBase64String(manifestContent);
            return decryptedData;
        }
    }

    List<AnnouncementManifestData> CreateAnnouncementManifestData(string manifestJson)
    {
        UpdateProgress(AnnouncementLoadProgressEnum.EXTRACT_TITLE_NEWS.ToString());
        // The manifest must be a JSON array of AnnouncementManifestData.
        List<AnnouncementManifestData> announcementManifesDataList = JsonConvert.DeserializeObject<List<AnnouncementManifestData>>(manifestJson);
        return announcementManifesDataList;
    }

    /// <summary>
    /// Emits at most one entry: the first whose date, with the time of day dropped on both sides,
    /// equals the chosen day. With no match, Find yields null, and null is emitted as a value, not
    /// as an error.
    /// </summary>
    IObservable<AnnouncementManifestData> FilterAnnouncementManifestData(List<AnnouncementManifestData> announcementManifestDataList)
    {
        UpdateProgress(AnnouncementLoadProgressEnum.EXTRACT_TITLE_NEWS.ToString());
        return Observable.Create<AnnouncementManifestData>((obs) =>
        {
            AnnouncementManifestData selectedData = null;

            if (AnnouncementDateData.announcementDateType == AnnouncementDateType.SERVER_DATE)
            {
                // The server day comes from PlayFab GetTime; if the time request fails, the whole
                // stream fails.
                PlayFabClientAPI.GetTime(new GetTimeRequest(), (timeResult) =>
                {
                    DateTime serverTime = timeResult.Time.Date;
                    selectedData = announcementManifestDataList.Find(x => x.date.Date.Equals(serverTime));

                    obs.OnNext(selectedData);
                    obs.OnCompleted();
                },
                (timeError) =>
                {
                    obs.OnError(new Exception(timeError.ErrorMessage));
                });

            }
            else if (AnnouncementDateData.announcementDateType == AnnouncementDateType.CUSTOM)
            {
                // CUSTOM takes a fixed date from AnnouncementDateData instead of asking the
                // server.
                DateTime serverTime = AnnouncementDateData.announcementCustomDate.Date;
                selectedData = announcementManifestDataList.Find(x => x.date.Date.Equals(serverTime));

                obs.OnNext(selectedData);
                obs.OnCompleted();
            }

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Starts a request for every listed id at once and emits the collected JSON once all of them
    /// have finished. A null entry or an empty id array emits an empty list at once.
    /// </summary>
    IObservable<List<string>> DownloadAnnouncementDataFromManifest(AnnouncementManifestData announcementManifestData)
    {
        UpdateProgress(AnnouncementLoadProgressEnum.COMPLETE_DOWNLOAD_TITLE_NEWS.ToString());
        return Observable.Create<List<string>>((obs) =>
        {
            List<string> announcementJson = new List<string>();
            bool isAnnouncementEmpty = (announcementManifestData == null || announcementManifestData.announcementIds.Length <= 0);
            if (!isAnnouncementEmpty)
            {
                int operationCount = 0;
                int maxIteration = announcementManifestData.announcementIds.Length;
                for (int i = 0; i < maxIteration; i++)
                {
                    var announcementId = announcementManifestData.announcementIds[i];
                    ObservableWWW.Get(announcementConfigUtil.GetRawDataURL(announcementId))
                    .Finally(() =>
                    {
                        // Finally runs after a success and after a failure, so a failed id still
                        // counts toward the total. For example, with three ids where one fails,
                        // the third to finish emits a list of two strings. The list holds bodies
                        // in arrival order, not id order.
                        operationCount++;
                        if (operationCount >= maxIteration)
                        {
                            obs.OnNext(announcementJson);
                            obs.OnCompleted();
                        }
                    })
                    .Subscribe((result) =>
                    {
                        announcementJson.Add(result);
                    },
                    (error) =>
                    {
                        // A failed id is only logged: it is left out of the result and does not
                        // fail the stream.
                        Debug.LogErrorFormat("Fetch Announcement Error [{0}] : {1}",announcementId,error.StackTrace);
                    });
                }
            }
            else
            {
                obs.OnNext(announcementJson);
                obs.OnCompleted();
            }

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Builds one Announcement per JSON string, parsed by its constructor; an empty list gives an
    /// empty AnnouncementData.
    /// </summary>
    IObservable<AnnouncementData> CreateAnnouncementDataNew(List<string> announcementJsonList)
    {
        AnnouncementLoadProgressEnum progressEnum = AnnouncementLoadProgressEnum.CREATE_ANNOUNCEMENT_DATA;
        UpdateProgress(progressEnum.ToString());
        AnnouncementData announcementData = new AnnouncementData();
        for (int i = 0; i < announcementJsonList.Count; i++)
        {
            string announcementJson = announcementJsonList[i];
            Announcement announcement = new Announcement(announcementJson);
            announcementData.Add(announcement);
        }

        return Observable.Return(announcementData);
    }

    /// <summary>
    /// Fetches PlayFab title news as a one-shot stream; a failure becomes an Exception carrying
    /// PlayFab's message.
    /// </summary>
    IObservable<List<TitleNewsItem>> DownloadPlayFabTitleNews()
    {
        UpdateProgress(AnnouncementLoadProgressEnum.START_DOWNLOAD_TITLE_NEWS.ToString());

        return Observable.Create<List<TitleNewsItem>>((obs) =>
        {
            PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest(), (res) =>
            {
                UpdateProgress(AnnouncementLoadProgressEnum.COMPLETE_DOWNLOAD_TITLE_NEWS.ToString());

                obs.OnNext(res.News);
                obs.OnCompleted();
            }, (err) =>
            {
                obs.OnError(new Exception(err.ErrorMessage));
            });

            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Keeps only the Body of each news item, in the same order.
    /// </summary>
    IObservable<List<string>> ExtractTitleNewsBodies(List<TitleNewsItem> news)
    {
        AnnouncementLoadProgressEnum progressEnum = AnnouncementLoadProgressEnum.EXTRACT_TITLE_NEWS;
        UpdateProgress(progressEnum.ToString());
        List<string> newsBodies = new List<string>();
        for (int i = 0; i < news.Count; i++)
        {
            string newsBody = news[i].Body;
            newsBodies.Add(newsBody);
        }
        return Observable.Return(newsBodies);
    }

    /// <summary>
    /// Builds the data the same way as CreateAnnouncementDataNew, but from news bodies.
    /// </summary>
    IObservable<AnnouncementData> CreateAnnouncementData(List<string> newsBodies)
    {
        AnnouncementLoadProgressEnum progressEnum = AnnouncementLoadProgressEnum.CREATE_ANNOUNCEMENT_DATA;
        UpdateProgress(progressEnum.ToString());
        AnnouncementData announcementData = new AnnouncementData();
        for (int i = 0; i < newsBodies.Count; i++)
        {
            string jsonDataOnDevelopment = newsBodies[i];
            Announcement announcement = new Announcement(jsonDataOnDevelopment);
            announcementData.Add(announcement);
        }
        return Observable.Return(announcementData);
    }

    IObservable<AnnouncementData> LoadFromLocalAnnouncement()
    {
        UpdateProgress(AnnouncementLoadProgressEnum.LOAD_FROM_LOCAL_ANNOUNCEMENT.ToString());
        return Observable.Return(new AnnouncementData());
    }

    /// <summary>
    /// The day count for the current UTC time is computed once, so every announcement is judged
    /// against the same day. Kept announcements stay in input order.
    /// </summary>
    IObservable<AnnouncementData> FilterAnnouncementData(AnnouncementData allData)
    {
        AnnouncementLoadProgressEnum progressEnum = AnnouncementLoadProgressEnum.FILTER_ANNOUNCEMENT;
        UpdateProgress(progressEnum.ToString());
        AnnouncementData filteredData = new AnnouncementData();

        DateTime utcDate = DateTime.UtcNow;
        int dayCount = bookKeepingAnalyticsData.GetDayCount(utcDate);

        for (int i = 0; i < allData.Count; i++)
        {
            // playerDataManager decides for each id; an announcement it rejects is dropped here
            // and never reaches ApplyAnnouncementData.
            bool isAnnouncementShouldShownToday = playerDataManager.Announcement_ShouldShownToday(allData[i].GetId(), dayCount);

            if (!isAnnouncementShouldShownToday)
                continue;

            filteredData.Add(allData[i]);
        }

        return Observable.Return(filteredData);
    }

    IObservable<Unit> ApplyAnnouncementData(AnnouncementData announcementData)
    {
        AnnouncementLoadProgressEnum progressEnum = AnnouncementLoadProgressEnum.APPLY_ANNOUNCEMENT_CACHE;
        UpdateProgress(progressEnum.ToString());
        for (int i = 0; i < announcementData.Count; i++)
        {
            // The action type decides the destination: IAP offers go to the schedule queues,
            // rewards go to the reward widgets, events to their systems, and anything else is
            // listed as is.
            ActionData actionData = announcementData[i].GetAction().actionData;
            // An offer is queued only when the schedule date is still valid and the buy count
            // allows it. Both checks are computed first, and if either fails the offer is dropped
            // without a log.
            if (actionData is OpenIAPActionData)
            {
                IAPScheduleOnlineData iapScheduleOnlineData = new IAPScheduleOnlineData(announcementData[i]);
                bool isIAPDateStillValid = playerIAPDataMutator.IAPLevelSchedule_IsIAPDateStillValid(iapScheduleOnlineData);
                bool isBuyIAPCountValid = playerIAPDataMutator.IsBuyIAPCountValid(iapScheduleOnlineData);

                if (isIAPDateStillValid)
                {
                    if (isBuyIAPCountValid)
                    {
                        bookKeepingLoadData.iapOnlineScheduleQueueData.Add(iapScheduleOnlineData);
                        bookKeepingLoadData.iapScheduleOnlineData.Add(iapScheduleOnlineData);
                        bookKeepingLoadData.AddSpecialOfferWidget(iapScheduleOnlineData);
                    }
                }
            }
            else if (actionData is GetRewardActionData)
            {
                // Claim state is looked up by announcement id, so a claimed reward stays hidden on
                // later loads as well.
                bool isRewardClaimed = playerIAPDataMutator.IsRewardClaimed(announcementData[i].GetId());

                //Check if reward is claimed
                if (!isRewardClaimed)
                {
                    bookKeepingLoadData.AddRewardWidget(announcementData[i]);
                    bookKeepingLoadData.announcementData.Add(announcementData[i]);
                }
            }
            else if (actionData is WinStreakRewardActionData)
            {
                // Events are not shown as pop-ups: they hold the event data, and a new event id
                // restarts the player's count.
                bookKeepingLoadData.currentBloomTheFlowerWinStreakId = announcementData[i].GetId();
                bookKeepingLoadData.bloomTheFlowerWinStreakData = (WinStreakRewardActionData)actionData;
                // Each match overwrites the stored id and data, so after the loop the last win
                // streak announcement in the list is the one kept.
                globalWinStreakRewardSystem.RefreshWinStreak();
            }
            else if (actionData is WinLevelRewardActionData)
            {
                // The same rule holds for the gown event: the last WinLevelRewardActionData
                // announcement in the list wins.
                bookKeepingLoadData.currentGownEventId = announcementData[i].GetId();
                bookKeepingLoadData.gownEventData = (WinLevelRewardActionData)actionData;
                globalWinLevelRewardSystem.RefreshWinLevelReward();
            }
            else if (actionData is PeriodicChallengeActionData)
            {
                // The challenge gets its own tries; its widget opens the challenge window.
                periodicChallengeSystem.AddPeriodicChallengeData((PeriodicChallengeActionData)actionData);
            }
            else
            {
                bookKeepingLoadData.announcementData.Add(announcementData[i]);
            }
        }

        // These counts are of the bookkeeping lists, which this method appends to and does not
        // clear.
        Debug.Log("Announcement : " + bookKeepingLoadData.announcementData.Count);
        Debug.Log("Online IAP : " + bookKeepingLoadData.iapOnlineScheduleQueueData.Count);

        return Observable.ReturnUnit();
    }

    /// <summary>
    /// Each call adds one step and republishes the whole notifier, so listeners read the running
    /// percent and the latest message.
    /// </summary>
    void UpdateProgress(string message)
    {
        progress.Increment(1, message);
        configStream_Progress_Signal.Fire(progress);
    }
}
