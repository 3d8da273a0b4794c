/*
 * Renders one inbox row for a group of friend life events and handles its buttons. PopulateData
 * hides every section and stores the dictionary keyed by friend id. It then turns on the send
 * panel for "life.ask" or the receive panel for "life.send", and loads one avatar per friend into
 * reused or newly created photo views. The send button answers all friends with "life.send"
 * events. The receive button removes claimable entries from the player's received-lives data and
 * saves it; on success it grants the lives and routes to the reward screen. Both buttons are wired
 * only while the row is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Zenject;
using UniRx;

namespace Fentaza.Dreamscapes.UI
{
    public class LivesInboxLayoutElementViewController : PrefabBasedMono
    {
        [Header("Send Lives")]
        public Transform sendLivesParent;
        public Button sendLifeButton;
        public Text sendLifeCountText;

        [Header("Receive Lives")]
        public Transform receiveLivesParent;
        public Button receiveLifeButton;
        public Text receiveLifeCountText;
        
        [Header("Others")]
        public Transform playerListLayoutGroup;
        public Text messageText;
        public PlayerPhotoLayoutElementViewController playerPhotoPrefab;

        // Dependency Injected
        [Inject] private ImageDownloader _imageDownloader;
        [Inject] private BookKeepingSocialData _bookKeepingSocialData;
        [Inject] private UIEvent _uiEvent;
        [Inject] private SocialService _socialService;
        [Inject] private BookKeepingPlayerData _bookKeepingPlayerData;
        [Inject] private BookKeepingRewardData _bookKeepingRewardData;
        [Inject] private RewardSpriteData _rewardSpriteData;
        [Inject] private LifeSystem _lifeSystem;
        [Inject] private GlobalSignal.ClaimLifeSignal _claimLifeSignal;

        // Private
        private List<PlayerPhotoLayoutElementViewController> playerPhotos;
        /// <summary>
        /// Holds the dictionary from the latest PopulateData, keyed by friend id. Both button
        /// handlers act on whatever it holds at click time. For the ask row it is the same object
        /// as the player's stored received-ask data.
        /// </summary>
        private Dictionary<string, ReceivedFriendEventData> receivedFriendEventDatas;

        public override void Reset()
        {
        }

        private void OnEnable()
        {
            sendLifeButton.onClick.AddListener(OnSendLifeButtonClicked);
            receiveLifeButton.onClick.AddListener(OnReceiveLifeButtonClicked);
        }

        private void OnDisable()
        {
            // RemoveAllListeners pairs with the AddListener calls in OnEnable, so repeated enable
            // cycles don't stack handlers.
            sendLifeButton.onClick.RemoveAllListeners();
            receiveLifeButton.onClick.RemoveAllListeners();
        }
        
        public void PopulateData(Dictionary<string, ReceivedFriendEventData> friendsDictionary, string eventType)
        {
            // Resetting first means a row reused for another event type doesn't keep the other
            // panel visible.
            ResetRender();

            receivedFriendEventDatas = friendsDictionary;            
            
            switch (eventType)
            {
                // "life.ask" marks friends who asked this player for a life, so the send panel is
                // shown; "life.send" marks lives that friends sent, shown in the receive panel.
                // Any other type logs an error and leaves both panels hidden, but the message and
                // avatar list below are still activated.
                case "life.ask": // send life to me
                    RenderSendLife();
                    break;
                case "life.send": // accept life from me
                    RenderReceiveLife();
                    break;
                default:
                    Debug.LogError("EventType in LivesInbox LayoutElement is unknown/not used. EventType: " + eventType);
                    break;
            }

            messageText.gameObject.SetActive(true);
            playerListLayoutGroup.gameObject.SetActive(true);

            RenderAvatars().Subscribe(res =>
            {
                // Once the avatars report back, photo views beyond this dictionary's size, left
                // over from a larger earlier group, are hidden. With 3 friends and 5 photo views,
                // indexes 3 and 4 are hidden.
                for (int i = friendsDictionary.Count; i < playerPhotos.Count; i++)
                {
                    playerPhotos[i].gameObject.SetActive(false);
                }
            });
        }

        private void ResetRender()
        {
            sendLivesParent.gameObject.SetActive(false); // send
            receiveLivesParent.gameObject.SetActive(false); // accept
            messageText.gameObject.SetActive(false);
            playerListLayoutGroup.gameObject.SetActive(false);
        }

        private void RenderSendLife()
        {
            // With no askers the send panel stays hidden and the message text keeps its previous
            // value.
            if (receivedFriendEventDatas.Count == 0)
            {
                return;
            }

            sendLivesParent.gameObject.SetActive(true);

            sendLifeCountText.text = receivedFriendEventDatas.Count.ToString();

            // Exactly one friend selects the single-form string, and more than one selects the
            // plural. Either way {[NAME]} is replaced by the sender name of the first dictionary
            // entry.
            string pluralText = receivedFriendEventDatas.Count > 1 ?
                LocalizationWrapper.GetTranslation("UI-new/lives_inbox/info/send", false) :
                LocalizationWrapper.GetTranslation("UI-new/lives_inbox/info/sendsingle", false);

            messageText.text = pluralText.Replace("{[NAME]}", receivedFriendEventDatas.FirstOrDefault().Value.senderName);
        }

        private void RenderReceiveLife()
        {
            receiveLivesParent.gameObject.SetActive(true);

            receiveLifeCountText.text = receivedFriendEventDatas.Count.ToString();

            // Uses the same singular/plural choice and {[NAME]} substitution as the send panel.
            string pluralText = receivedFriendEventDatas.Count > 1 ?
                LocalizationWrapper.GetTranslation("UI-new/lives_inbox/info/accept", false) :
                LocalizationWrapper.GetTranslation("UI-new/lives_inbox/info/acceptsingle", false);
            
            messageText.text = pluralText.Replace("{[NAME]}", receivedFriendEventDatas.FirstOrDefault().Value.senderName);
        }

        /// <summary>
        /// Pairs each dictionary entry, in enumeration order, with the photo view at the same
        /// index. It instantiates a new view when the pool is too short and reactivates an existing
        /// one otherwise, collecting one load observable per friend.
        /// </summary>
        private IObservable<Unit> RenderAvatars()
        {
            if (playerPhotos == null)
            {
                playerPhotos = new List<PlayerPhotoLayoutElementViewController>();
            }

            List<IObservable<Unit>> loadObservables = new List<IObservable<Unit>>();

            int count = 0;

            foreach (var kvPair in receivedFriendEventDatas)
            {
                PlayerPhotoLayoutElementViewController playerphoto;

                if(count >= playerPhotos.Count)
                {
                    playerphoto = Instantiate(playerPhotoPrefab);
                    playerPhotos.Add(playerphoto);
                }
                else
                {
                    playerphoto = playerPhotos[count];
                    playerphoto.gameObject.SetActive(true);
                }


                // The avatar URL comes from the friend info in social data, looked up by the same
                // key. Each key here must therefore also exist in friendInfos, or the dictionary
                // indexer throws KeyNotFoundException.
                loadObservables.Add(RenderAvatar(playerphoto, _bookKeepingSocialData.friendInfos[kvPair.Key]));

                Debug.LogFormat("LivesInbox RenderAvatar Count: {0}, Name: {1}", count, kvPair.Value.senderName);

                count++;
            }
            
            return Observable.Create<Unit>(obs =>
            {
                // Merge with a concurrency limit of 1 subscribes to the avatar loads one after
                // another rather than all at once. The outer observable forwards its first value
                // and completes, and it passes on any error.
                Observable.Merge(loadObservables, 1).Subscribe(res =>
                {
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                }, ex =>
                {
                    Debug.LogError("Exception in loading image");
                    obs.OnError(ex);
                });

                // Returning Disposable.Empty means disposing this subscription has no effect on
                // loads that have already started.
                return Disposable.Empty;
            });
        }
        
        private IObservable<Unit> RenderAvatar(PlayerPhotoLayoutElementViewController playerPhoto, FriendInfo friendInfo)
        {
            // Because Observable.Create defers its body, each download starts only when Merge
            // subscribes to this observable.
            return Observable.Create<Unit>(obs =>
            {
                _imageDownloader.LoadTextureFromCacheOrDownload(friendInfo.avatarUrl)
                     .Subscribe(textureRes =>
                     {
                         // A successful texture shows the avatar. The view is parented under the
                         // list and rescaled only in the completion callback.
                         playerPhoto.PopulateData(textureRes);
                     }, ex =>
                     {
                         // On failure the placeholder is shown and this observable still emits and
                         // completes normally, so one bad avatar does not stop the remaining loads
                         // in the merge.
                         Debug.LogError("Failed to load image for friend: " + friendInfo.displayName);
                         playerPhoto.PopulateData(null);

                         obs.OnNext(Unit.Default);
                         obs.OnCompleted();
                     }, () =>
                     {
                         playerPhoto.transform.SetParent(playerListLayoutGroup);
                         // Resetting localScale after SetParent undoes the scale change Unity
                         // makes to keep world scale when reparenting.
                         playerPhoto.transform.localScale = Vector3.one;

                         obs.OnNext(Unit.Default);
                         obs.OnCompleted();
                     });

                return Disposable.Empty;
            });
        }

        private void OnSendLifeButtonClicked()
        {
            // A blocking modal covers the UI while the request runs. On success the state pop and
            // row hide end the flow; on failure the modal is closed and a no-connection modal
            // opens.
            _uiEvent.ShowModal(EnumState.Transition_BlockerModal);

            // Every friend id in the row gets a "life.send" event in one call.
            _socialService.SendEvents(receivedFriendEventDatas.Keys.ToList(), "life.send")
                .Subscribe(res =>
                {
                    Debug.Log("Respond to friend request for life successful");
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
                    gameObject.SetActive(false);
                }, ex =>
                {
                    _uiEvent.CloseModal();
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-no-connection"));
                });
        }

        private void OnReceiveLifeButtonClicked()
        {
            // increase player life here
            if(_bookKeepingPlayerData.IsPlayerLifeMaximum || _bookKeepingPlayerData.IsPlayerLifeUnlimited)
            {
                Debug.LogWarning("Tried to claim life when life is max or unlimited");
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-ads-life-full"));
                return;
            }

            // Claims are capped by the free room. With a maximum of 5 and a current life of 3,
            // lifeAmount is 2; with 4 received lives it stays 2, and with only 1 it drops to 1.
            int lifeAmount = _lifeSystem.LifeAmountMax() - (int)_lifeSystem.CurrentLife().Value;
 
            if (lifeAmount > receivedFriendEventDatas.Count)
            {
                lifeAmount = receivedFriendEventDatas.Count;
            }

            Debug.LogWarningFormat("Current Life: {0}, receivedLives: {1}, lives taken: {2}", _lifeSystem.CurrentLife().Value, receivedFriendEventDatas.Count, lifeAmount);

            int counter = 0;
            // Removes the first lifeAmount entries, in enumeration order, from the player's stored
            // received lives, leaving the rest for a later claim. For rows built by
            // LivesInboxViewController this dictionary is a separate batch, so removing from the
            // stored data does not disturb this loop.
            foreach(var kvPair in receivedFriendEventDatas)
            {
                if(counter >= lifeAmount)
                {
                    break;
                }

                _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Remove(kvPair.Key);
                counter++;
            }

            _uiEvent.ShowModal(EnumState.Transition_BlockerModal);

            // The removals are saved before any life is granted, so lives are added only after the
            // reduced inbox has been stored.
            _socialService.SavePlayerSocialData()
                .Subscribe(res =>
                {
                    // The reward title and view data are placed in reward bookkeeping before
                    // navigating to MainMenu_Reward.
                    _bookKeepingRewardData.SetRewardTitle("UI-new/reward/window/title");
                    _bookKeepingRewardData.SetRewardViewData(_rewardSpriteData.GetRewardViewData(IAPPrizeType.LIFE, lifeAmount));

                    _lifeSystem.IncreaseLife(lifeAmount);

                    _claimLifeSignal.Fire(lifeAmount);

                    // Hiding the row runs OnDisable, which strips both button listeners, before
                    // the state pop and the move to the reward screen.
                    gameObject.SetActive(false);
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu_Reward);
                }, ex => // handle error
                {
                    // On failure every entry of this row is written back into the stored data,
                    // which restores the removed entries and overwrites the untouched ones with
                    // the same values.
                    foreach (var kvPair in receivedFriendEventDatas)
                    {
                        _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas[kvPair.Key] = kvPair.Value;
                    }

                    _uiEvent.CloseModal();
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-no-connection"));
                });
        }
    }
}
