/*
 * Keeps the player's social data in the injected bookkeeping object: friends, their levels, and
 * lives asked, sent and received. It syncs this data with cloud save and the social backend. Each
 * login runs a chain of fetches in which each step starts only after the previous one emits, so
 * later steps can rely on friendInfos being filled. An error stops the chain and is logged. Every
 * public method wraps one callback call in a cold observable that emits a single Unit and
 * completes, or errors. Nothing runs until it is subscribed, and unsubscribing does not cancel a
 * call in flight.
 */
using System.Linq;
using Fentaza;
using RSG;
using UnityEngine;
using Zenject;
using UniRx;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using CotcSdk;
using Fentaza.Auth;
using Fentaza.Auth.Cotc;
using Fentaza.CloudSave;
using ICloudSaveService = Fentaza.CloudSave.ICloudSaveService;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;

public class SocialService : IInitializable, IDisposable
{
    [Inject]
    private BookKeepingSocialData _bookKeepingSocialData;

    [Inject]
    private ICloudSaveService _cloudSaveService;

    [Inject]
    private SendSocialEventSignal _sendSocialEventSignal;
    
    [Inject]
    private ReceiveSocialEventSignal _receiveSocialEventSignal;


    /// <summary>
    /// Created in Initialize before the login handlers are attached; every backend fetch and send
    /// goes through it.
    /// </summary>
    private CotcSocial cotcSocial;

    /// <summary>
    /// Set once requests have been fetched; from then on FetchNewRequests completes at once, since
    /// nothing shown resets it.
    /// </summary>
    private bool isFetchRequestLoopOn = false;

    public void Initialize()
    {
        cotcSocial = new CotcSocial();

        // Zenject calls Initialize and Dispose because the installer binds this class's
        // interfaces.
        CotcService.OnLoggedIn += CotcService_OnLoggedIn;
        CotcService.OnLoggedOut += CotcService_OnLoggedOut;

    }

    public void Dispose()
    {
        CotcService.OnLoggedIn -= CotcService_OnLoggedIn;
        CotcService.OnLoggedOut -= CotcService_OnLoggedOut;
    }

    private void CotcService_OnLoggedIn(Gamer gamer, bool isResumeSession)
    {
        // Must run before the fetch chain, which calls into the social helper.
        cotcSocial.Init(gamer, _bookKeepingSocialData);
        // Each login fetches the friends, the player's social data, the friends' levels and the new requests (as the
        // inbox widget's first opening does), which the ask/send lives window and the inbox read.
        FetchFriendData().SelectMany(_ => FetchPlayerSocialData()).SelectMany(_ => FetchFriendScores()).SelectMany(_ => FetchNewRequests()).Subscribe(_ => { }, Debug.LogException);

        // The flag is polled every frame; each time it changes to true, the player data is saved.
        _bookKeepingSocialData.isReceivingNewRequest.ObserveEveryValueChanged(x => x.Value)
            .Subscribe(isTrue =>
            {
                // Only a change to true saves. Resetting to false after success or failure lets
                // the next true trigger again.
                if (!isTrue)
                {
                    return;
                }

                SavePlayerSocialData()
                    .Subscribe(res =>
                    {
                        Debug.Log("Successfully saved social data due to change in received data list");
                        _bookKeepingSocialData.isReceivingNewRequest.Value = false;
                    },
                        ex =>
                        {
                            Debug.LogException(ex);
                            _bookKeepingSocialData.isReceivingNewRequest.Value = false;
                        });
            });
    }

    private void CotcService_OnLoggedOut()
    {
        // Clears the bookkeeping so the next login starts from fresh data.
        _bookKeepingSocialData.Reset();
    }

    /// <summary>
    /// Serializes the whole player social data to JSON under the "SocialData" key that
    /// FetchPlayerSocialData loads. Unlike the fetches, a failed save is passed on as an error.
    /// </summary>
    public IObservable<Unit> SavePlayerSocialData()
    {
        return Observable.Create<Unit>(obs =>
        {
            string savePlayerSocialData =
                JsonConvert.SerializeObject(_bookKeepingSocialData.playerSocialData);
            
            _cloudSaveService.SaveToCloud("SocialData", savePlayerSocialData,
                (ICloudSaveResult<String> saveRes) =>
                {
                    
                    if (saveRes.IsSuccess)
                    {
                        Debug.Log("Save Social data to Cloud successful");
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }
                    else
                    {
                        Debug.LogError(saveRes.ErrorMessage);
                        obs.OnError(new Exception(saveRes.ErrorMessage));
                    }

                });

            return Disposable.Empty;
        });

    }    
    
    /// <summary>
    /// A missing social login, a failed load, or an empty value all complete successfully and leave
    /// the data untouched, so the login chain continues.
    /// </summary>
    public IObservable<Unit> FetchPlayerSocialData()
    {
        return Observable.Create<Unit>(obs =>
        {
            if (!TTAuth.Instance.IsFacebookLoggedIn)
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            }
            
            _cloudSaveService.LoadFromCloud("SocialData", (ICloudSaveResult<String> res) =>
            {
                if (!res.IsSuccess)
                {
                    Debug.LogError("Load SocialData from Cloud is not successful");
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                    return;
                }

                // The literal "Empty value" is treated the same as null.
                if (res.Value == null || res.Value == "Empty value")
                {
                    Debug.LogWarning("Loaded SocialData from cloud is null or empty");
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                    return;
                }

                _bookKeepingSocialData.playerSocialData = JsonConvert.DeserializeObject<PlayerSocialData>(res.Value);

                // hasFetchedSocialData becomes true only here, after a successful parse.
                _bookKeepingSocialData.playerSocialData.InitializeListsIfNull();
                _bookKeepingSocialData.hasFetchedSocialData = true;

                Debug.Log("Successfully loaded player social data: " + res.Value);
                
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            });
            
            return Disposable.Empty;
        });

    }    
    
    /// <summary>
    /// The login check runs when this is called, not when it is subscribed, unlike the other
    /// methods.
    /// </summary>
    public IObservable<Unit> SaveScore(int score)
    {
        if (!TTAuth.Instance.IsFacebookLoggedIn)
        {
            return Observable.ReturnUnit();
        }
        
        return Observable.Create<Unit>(obs =>
        {
            cotcSocial.SavePlayerScore(score, res =>
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }, ex =>
            {
                obs.OnError(ex);
            });
            
            return Disposable.Empty;
        });
    }    
    
    
    public IObservable<Unit> FetchFriendData()
    {
        return Observable.Create<Unit>(obs =>
        {
            if (!TTAuth.Instance.IsFacebookLoggedIn)
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            }
            
            cotcSocial.FetchCotcFacebookFriends(friends =>
            {
                // Replaces friendInfos as a whole; later steps and the request filter read this
                // dictionary.
                _bookKeepingSocialData.friendInfos = friends;

                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }, ex =>
            {
                obs.OnError(ex);
            });
            
            return Disposable.Empty;
        });
    }
    
    /// <summary>
    /// Needs friendInfos from FetchFriendData, because scores are matched to friends by gamer id.
    /// </summary>
    public IObservable<Unit> FetchFriendScores()
    {
        return Observable.Create<Unit>(obs =>
        {
            if (!TTAuth.Instance.IsFacebookLoggedIn)
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            }
            
            cotcSocial.FetchFriendScores(scores =>
            {
                foreach (var score in scores)
                {
                    // Scores from gamers missing from friendInfos are skipped.
                    if (!_bookKeepingSocialData.friendInfos.ContainsKey(score.GamerInfo.GamerId))
                    {
                        continue;
                    }

                    _bookKeepingSocialData.friendInfos[score.GamerInfo.GamerId].lastClearedLevel = score.Value;
                }

                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }, ex =>
            {
                // Errors are logged and reported as success, so the login chain still reaches
                // FetchNewRequests.
                Debug.LogException(ex);
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            });
            
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Has no login check and passes the current friendInfos, so FetchFriendData should have run
    /// first.
    /// </summary>
    public IObservable<Unit> FetchFriendAvatars()
    {
        return Observable.Create<Unit>(obs =>
        {
            cotcSocial.FetchFriendAvatars(_bookKeepingSocialData.friendInfos, res =>
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            }, ex =>
            {
                obs.OnError(ex);
            });
            
            return Disposable.Empty;
        });
    }
    
    public IObservable<Unit> FetchNewRequests()
    {
        return Observable.Create<Unit>(obs =>
        {
            // The request fetch runs only on the first successful call while logged in; later
            // calls complete immediately.
            if (!TTAuth.Instance.IsFacebookLoggedIn || isFetchRequestLoopOn)
            {
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
                return Disposable.Empty;
            }
            
            cotcSocial.FetchRequests(() =>
            {
                isFetchRequestLoopOn = true;

                // These counts are read before the filter below, so they include entries from
                // senders who are not friends.
                _receiveSocialEventSignal.Fire(AnalyticsConst.SocialEventType.ASK_LIFE, _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas.Count);
                _receiveSocialEventSignal.Fire(AnalyticsConst.SocialEventType.SEND_LIFE, _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Count);
                
                FilterSocialDataBasedOnFriendList();
                
                // Emits only after the filtered data has been saved; a save error fails this
                // observable.
                SavePlayerSocialData()
                    .Subscribe(res =>
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }, ex =>
                    {
                        obs.OnError(ex);
                    });
            }, ex =>
            {
                obs.OnError(ex);
            });
            
            return Disposable.Empty;
        });
    }
    
    
    /// <summary>
    /// Sends an event to the given recipients, updates the bookkeeping for "life.ask" or
    /// "life.send", then saves. Any other eventType skips straight to the save.
    /// </summary>
    public IObservable<Unit> SendEvents(List<String> recipientIds, String eventType)
    {
        return Observable.Create<Unit>(obs =>
        {
            cotcSocial.SendEvents(recipientIds, eventType, successfulRecipients =>
            {
                switch (eventType)
                {
                    case "life.ask":
                        _bookKeepingSocialData.playerSocialData.lastAskLifeTime = DateTimeUtility.NowUTC(); 
                        _sendSocialEventSignal.Fire(AnalyticsConst.SocialEventType.ASK_LIFE, successfulRecipients.Count);
                        
                        // Every requested recipient is recorded, while the signal above counts
                        // only the successful ones.
                        for (int i = 0; i < recipientIds.Count; i++)
                        {
                            _bookKeepingSocialData.playerSocialData.askedLifeFriendList.AddUnique(recipientIds[i]);
                        }
                        
                        break;
                    case "life.send":
                        _bookKeepingSocialData.playerSocialData.lastSendLifeTime = DateTimeUtility.NowUTC();
                        _sendSocialEventSignal.Fire(AnalyticsConst.SocialEventType.SEND_LIFE, successfulRecipients.Count);

                        for (int i = 0; i < recipientIds.Count; i++)
                        {
                            _bookKeepingSocialData.playerSocialData.sentLifeFriendList.AddUnique(recipientIds[i]);
                        }

                        // Drops the pending ask request keyed by each recipient who received a
                        // life.
                        foreach (var personId in successfulRecipients)
                        {
                            _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas.Remove(personId);
                        }
                        
                        break;
                }
                

                SavePlayerSocialData()
                    .Subscribe(res =>
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }, ex =>
                    {
                        obs.OnError(ex);
                    });
            }, ex =>
            {
                Debug.LogException(ex);
                obs.OnError(ex);
            });
            
            return Disposable.Empty;
        });
    }
    
    /// <summary>
    /// Clears the asked or sent friend list when the last ask or send happened before the start of
    /// the server's current day. A failed time request errors and clears nothing.
    /// </summary>
    public IObservable<Unit> RefreshSendEventListsIfDayChanged()
    {
        return Observable.Create<Unit>(obs =>
        {
            Debug.LogWarning("Last ask life time: " + _bookKeepingSocialData.playerSocialData.lastAskLifeTime);
            Debug.LogWarning("Last send life time: " + _bookKeepingSocialData.playerSocialData.lastSendLifeTime);

            TTAuth.Instance.GetServerTime((IGetTimeResult time) =>
            {
                if (time.IsSuccess)
                {
                    // Example: server time 10:00 on day D gives now as 00:00 on day D. A last ask
                    // at 23:00 on day D-1 gives 1/24 day, which is above 0, so the list clears.
                    // One at 08:00 on day D gives -1/3 day and is kept.
                    DateTime now = time.Time.Date;

                    if ((now - _bookKeepingSocialData.playerSocialData.lastAskLifeTime).TotalDays > 0)
                    {
                        Debug.Log("Resetting askLifeFriendList because a day has passed since last action");
                        _bookKeepingSocialData.playerSocialData.askedLifeFriendList.Clear();
                    }

                    if ((now - _bookKeepingSocialData.playerSocialData.lastSendLifeTime).TotalDays > 0)
                    {
                        Debug.Log("Resetting sendLifeFriendList because a day has passed since last action");
                        _bookKeepingSocialData.playerSocialData.sentLifeFriendList.Clear();
                    }

                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                }
                else
                {
                    obs.OnError(new Exception(time.Error.Message));
                }
            });
            
            return Disposable.Empty;
        });
        
    }
    
    /// <summary>
    /// Keeps received ask and send entries only for senders in friendInfos. For example, with
    /// friends A and B, asks from A and C leave only A's ask.
    /// </summary>
    private void FilterSocialDataBasedOnFriendList()
    {
        // An empty friend list removes every received entry.
        if (_bookKeepingSocialData.friendInfos.Count == 0)
        {
            _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas.Clear();
            _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Clear();
            
            return;
        }
        
        List<string> keysToRemoveAskLife = new List<string>();
        List<string> keysToRemoveSendLife = new List<string>();
        
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        foreach (KeyValuePair<string,ReceivedFriendEventData> keyPairValue in _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas)
        {
            if (!_bookKeepingSocialData.friendInfos.ContainsKey(keyPairValue.Key))
            {
                Debug.LogWarning("Removing ask life data from someone not in friend list. " + keyPairValue.Value.senderName);
                keysToRemoveAskLife.Add(keyPairValue.Key);
            }
        }
        
        foreach (KeyValuePair<string, ReceivedFriendEventData> keyPairValue in _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas)
        {
            if (!_bookKeepingSocialData.friendInfos.ContainsKey(keyPairValue.Key))
            {
                Debug.LogWarning("Removing send life data from someone not in friend list. " + keyPairValue.Value.senderName);
                keysToRemoveSendLife.Add(keyPairValue.Key);
            }
        }

        for (int i = 0; i < keysToRemoveAskLife.Count; i++)
        {
            _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas.Remove(keysToRemoveAskLife[i]);
        }
        
        for (int i = 0; i < keysToRemoveSendLife.Count; i++)
        {
            _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Remove(keysToRemoveSendLife[i]);
        }

    }
}
