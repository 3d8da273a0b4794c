/*
 * Wraps a logged-in CotcSdk Gamer for the social features, and Init must supply the gamer and the
 * shared BookKeepingSocialData before any other call because every method uses them without
 * checks. Friend lists come from Facebook friends matched to CotcSdk profiles, and scores come
 * from the private-domain leaderboard. Avatar downloads and outgoing events run as UniRx
 * sequences, one request at a time. FetchRequests starts a private-domain event loop. Its messages
 * are narrowed to the two life events, written into the shared social data, and the new-request
 * flag is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CotcSdk;
using Fentaza.Dreamscapes;
using Fentaza.Facebook;
using UniRx;
using UnityEngine;

public class CotcSocial
{
    Gamer gamer;
    /// <summary>
    /// The same leaderboard key is used by SavePlayerScore to post and by FetchFriendScores to
    /// read, so changing it separates existing scores from new ones.
    /// </summary>
    public const string CLOUD_SAVE_SCORE_LEVEL_KEY = "SOLLERIO_Level";

    /// <summary>
    /// Values carried in the event bundle's type field; OnCustomEventReceived acts only on these
    /// two, so senders and receivers must use the same strings.
    /// </summary>
    public const string SOLLERIO_SOCIAL_EVENT_ASK_LIFE = "life.ask";
    public const string SOLLERIO_SOCIAL_EVENT_SEND_LIFE = "life.send";

    /// <summary>
    /// Set by FetchRequests and null before that; a second FetchRequests call replaces it with a
    /// new loop.
    /// </summary>
    DomainEventLoop gamerLoop;

    /// <summary>
    /// Shared social state: friendInfos filters incoming events, and received requests are written
    /// into playerSocialData.
    /// </summary>
    BookKeepingSocialData bookKeepingSocialData;

    public CotcSocial()
    {
        Initialized = false;
    }

    public bool Initialized { get; private set; }

    /// <summary>
    /// Must run before any fetch, save, send or event-loop call, since those dereference gamer and
    /// bookKeepingSocialData directly.
    /// </summary>
    public void Init(Gamer gamer, BookKeepingSocialData socialData)
    {
        this.gamer = gamer;
        bookKeepingSocialData = socialData;
        Initialized = true;
    }

    /// <summary>
    /// Two-stage fetch: avatarUrls is handed to the Facebook friend fetch and read afterwards by
    /// each friend's network Id, then CotcSdk resolves which of those Facebook friends have
    /// profiles in the private domain. Errors from either stage reach onError; onSuccess gets the
    /// matched friends.
    /// </summary>
    public void FetchCotcFacebookFriends(Action<Dictionary<string, FriendInfo>> onSuccess, Action<Exception> onError)
    {
        Dictionary<string, string> avatarUrls = new Dictionary<string, string>();
        FacebookService.FetchFacebookFriendsWithPagination(avatarUrls)
        .Done(res =>
        {
            Debug.Log("Current time before ListNetworkFriends: " + DateTime.UtcNow);
            gamer.Community.Domain("private").ListNetworkFriends(LoginNetwork.Facebook, res, true)
            .Done(
                (cotcFriends) =>
                {
                    // Only the Facebook entry of ByNetwork is read; the dictionary indexer
                    // requires the result to contain that key.
                    var cotcFacebookFriends = cotcFriends.ByNetwork[LoginNetwork.Facebook];

                    //Convert to FriendInfo
                    Dictionary<string, FriendInfo> friendInfos = new Dictionary<string, FriendInfo>();
                    foreach (var cotcFriend in cotcFacebookFriends)
                    {
                        // Entries without ClanInfo are skipped instead of failing the whole list,
                        // because the _id and profile fields below are read from ClanInfo.
                        if (cotcFriend.ClanInfo == null)
                        {
                            Debug.LogWarning("Fetched Developer friend, should not happen to normal users... User: " + cotcFriend.Name);
                            continue;
                        }

                        // Results are keyed by the _id from ClanInfo, not by the network Id used
                        // for the avatar lookup below.
                        var id = (string)cotcFriend.ClanInfo["_id"];
                        friendInfos[id] = new FriendInfo();
                        friendInfos[id].firstName = (string)cotcFriend.ClanInfo["profile"]["firstName"];
                        friendInfos[id].displayName = (string)cotcFriend.ClanInfo["profile"]["displayName"];
                        // avatarUrls is indexed by the network Id, so it must hold an entry for
                        // every matched friend or the dictionary indexer throws.
                        friendInfos[id].avatarUrl = avatarUrls[cotcFriend.Id];
                    }
                    onSuccess(friendInfos);
                },
                (ex) =>
                {
                    onError(ex);
                }
            );
        },
        ex =>
        {
            Debug.LogException(ex);
            onError(ex);
        });
    }

    public void FetchFriendScores(Action<NonpagedList<Score>> onSuccess, Action<Exception> onError)
    {
        //Fetch friend score to order friends by leaderboard
        gamer.Scores.Domain("private")
        .ListFriendScores(CLOUD_SAVE_SCORE_LEVEL_KEY)
        .Done(scores =>
        {
            // Remove yourself
            var playerScore = scores.SingleOrDefault(x => x.GamerInfo.GamerId == gamer.GamerId);
            // SingleOrDefault above throws if the player appears more than once; with zero or one
            // match, at most one entry is removed here.
            if (playerScore != null)
            {
                Debug.LogWarning("Fetched own score, removing from the list");
                scores.Remove(playerScore);
            }
            Debug.Log("Fetch friends score successful. Result: " + scores);
            onSuccess(scores);
        },
        ex =>
        {
            Debug.LogException(ex);
            onError(ex);
        });
    }

    /// <summary>
    /// Builds one deferred download per friend; nothing starts until Merge subscribes. The textures
    /// land on the FriendInfo objects in the passed dictionary.
    /// </summary>
    public void FetchFriendAvatars(Dictionary<string, FriendInfo> friends, Action<Unit> onSuccess, Action<Exception> onError)
    {
        List<IObservable<Unit>> fetchFriendAvatarTasks = new List<IObservable<Unit>>();
        foreach (var shownFriend in friends)
        {
            fetchFriendAvatarTasks.Add(FetchFriendAvatar(shownFriend.Value));
        }
        // Concurrency 1 fetches one avatar at a time. The success callback runs once at the end,
        // and the first failure stops the rest.
        Observable.Merge(fetchFriendAvatarTasks, 1).Subscribe(
            res =>
            {
            },
            ex =>
            {
                Debug.LogException(ex);
                onError(ex);
            },
            () =>
            {
                Debug.Log("Successfully fetched all friend avatars");
                onSuccess(Unit.Default);
            });
    }

    /// <summary>
    /// Deferred download: the request starts only when subscribed. The texture is stored directly
    /// on the passed FriendInfo instead of being emitted.
    /// </summary>
    IObservable<Unit> FetchFriendAvatar(FriendInfo friend)
    {
        return Observable.Create<Unit>(obs =>
        {
            ObservableWWW.GetWWW(friend.avatarUrl)
            .Subscribe(
                res =>
                {
                    friend.avatarTexture = res.texture;
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                },
                ex =>
                {
                    Debug.LogException(ex);
                    obs.OnError(ex);
                }
            );
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// onSuccess always receives true; any failure goes only to onError.
    /// </summary>
    public void SavePlayerScore(int score, Action<bool> onSuccess, Action<Exception> onError)
    {
        gamer.Scores.Domain("private")
        .Post(score, CLOUD_SAVE_SCORE_LEVEL_KEY, ScoreOrder.HighToLow, "Saved score with forceSave", true)
        .Done(res =>
        {
            Debug.Log("Successfully saved player level to leaderboard. Score: " + score);
            onSuccess(true);
        },
        ex =>
        {
            Debug.LogException(ex);
            onError(ex);
        });
    }
    #region Send event

    /// <summary>
    /// One bundle is built once and shared by every recipient's send, and sends run one at a time.
    /// With recipients [a, b, c] where b fails, a is sent, onError gets b's exception and c is
    /// never attempted. onSuccess runs only when every send succeeds.
    /// </summary>
    public void SendEvents(List<string> recipientIds, string eventType, Action<List<string>> onSuccess, Action<Exception> onError)
    {
        Bundle evt = Bundle.CreateObject();
        // Stored as DateTime.ToString() text in the current culture; OnFriendEventReceived copies
        // this string back unparsed as lastSendTimestamp.
        evt["timeStamp"] = DateTime.UtcNow.ToString();
        evt["type"] = eventType;

        List<IObservable<Unit>> sendRequestTasks = new List<IObservable<Unit>>();
        List<string> successRecipients = new List<string>();
        for (int i = 0; i < recipientIds.Count; i++)
        {
            sendRequestTasks.Add(SendEvent(recipientIds[i], evt, successRecipients));
        }

        Observable.Merge(sendRequestTasks, 1)
        .Subscribe(
            res =>
            {
                Debug.Log("Send event successful");
            },
            ex =>
            {
                Debug.LogException(ex);
                onError(ex);
            },
            () =>
            {
                Debug.Log("Successfully sent event to all recipients! EventType: " + eventType);
                onSuccess(successRecipients);
            }
        );
    }

    /// <summary>
    /// Deferred so the CotcSdk send starts only when Merge subscribes, which keeps the
    /// one-at-a-time order.
    /// </summary>
    private IObservable<Unit> SendEvent(string recipientId, Bundle evt, List<string> successRecipients)
    {
        return Observable.Create<Unit>(obs =>
        {
            gamer.Community.SendEvent(recipientId, evt)
            .Done(res =>
            {
                // Recorded only on success, so the list holds delivered recipients in send order.
                successRecipients.Add(recipientId);
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            },
            ex =>
            {
                Debug.LogException(ex);
                obs.OnError(ex);
            });
            return Disposable.Empty;
        });
    }
    #endregion

    #region Event loop
    /// <summary>
    /// Reports success as soon as the loop is started and the handler attached. Events arrive later
    /// through Loop_ReceivedEvent, and onError is not called here.
    /// </summary>
    public void FetchRequests(Action onSuccess, Action<Exception> onError)
    {
        gamerLoop = gamer.StartEventLoop("private");
        gamerLoop.ReceivedEvent += new EventLoopHandler(Loop_ReceivedEvent);
        onSuccess();
    }

    /// <summary>
    /// Emits one value and completes about two seconds after subscription, stopping gamerLoop at
    /// that point, so FetchRequests must have set gamerLoop first.
    /// </summary>
    IObservable<Unit> WaitUntilLoopEnds()
    {
        return Observable.Create<Unit>(obs =>
        {
            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(res =>
            {
                gamerLoop.Stop();
                obs.OnNext(Unit.Default);
                obs.OnCompleted();
            });
            return Disposable.Empty;
        });
    }

    void Loop_ReceivedEvent(DomainEventLoop sender, EventLoopArgs e)
    {
        Debug.Log($"Received event of type {e.Message.Type}: {e.Message.ToJson()}\n");

        // Only messages of type user are forwarded; every other type is logged above and dropped.
        switch ((string)e.Message["type"])
        {
            case "user":
                OnCustomEventReceived(e);
                break;
            default:
                break;
        }
    }

    void OnCustomEventReceived(EventLoopArgs e)
    {
        // Both life events take the same path; OnFriendEventReceived tells them apart by the
        // eventType it is given.
        string eventType = (string)e.Message["event"]["type"];
        switch (eventType)
        {
            case SOLLERIO_SOCIAL_EVENT_ASK_LIFE:
                OnFriendEventReceived(e, eventType);
                break;
            case SOLLERIO_SOCIAL_EVENT_SEND_LIFE:
                OnFriendEventReceived(e, eventType);
                break;
            default:
                break;
        }
    }

    void OnFriendEventReceived(EventLoopArgs e, string eventType)
    {
        string senderId = e.Message["from"].AsString();
        // Events from senders not in friendInfos are ignored, so friends must be loaded into the
        // shared data before incoming requests can be recorded.
        if (bookKeepingSocialData.friendInfos.ContainsKey(senderId) == false)
        {
            Debug.LogWarning("Received friend event from someone not in friend list. Name: " + (string)e.Message["name"]);
            return;
        }

        ReceivedFriendEventData eventData = new ReceivedFriendEventData();
        eventData.senderName = (string)e.Message["name"];
        eventData.lastSendTimestamp = (string)e.Message["event"]["timeStamp"];

        switch (eventType)
        {
            case SOLLERIO_SOCIAL_EVENT_ASK_LIFE:
                // One entry per sender: a newer request from the same friend overwrites the older
                // data instead of adding another.
                bookKeepingSocialData.playerSocialData.receivedAskLifeDatas[senderId] = eventData;
                break;
            case SOLLERIO_SOCIAL_EVENT_SEND_LIFE:
                bookKeepingSocialData.playerSocialData.receivedSendLifeDatas[senderId] = eventData;
                break;
            default:
                break;
        }

        // Set only after the entry is stored, so anything reacting to the flag finds the new data
        // in place; nothing here resets it.
        bookKeepingSocialData.isReceivingNewRequest.Value = true;
    }
    #endregion
}
