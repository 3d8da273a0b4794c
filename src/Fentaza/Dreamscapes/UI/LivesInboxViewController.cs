/*
 * Builds the lives inbox window from the player's stored social data each time the window reports
 * itself active. One row shows all received life requests, and received lives are split into rows
 * of up to five friends each. Rows are created through the DI container so their injected services
 * are filled, and they are kept for reuse on later opens. The close button pops the UI state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class LivesInboxViewController : PrefabBasedMono
    {
        public Button closeButton;
        public Transform inboxListParent;
        public LivesInboxLayoutElementViewController livesInboxLayoutElementPrefab;

        [Inject] private UIEvent _uiEvent;
        [Inject] private SocialService _socialService;
        [Inject] private BookKeepingRewardData _bookKeepingRewardData;
        [Inject] private BookKeepingPlayerData _bookKeepingPlayerData;
        [Inject] private BookKeepingSocialData _bookKeepingSocialData;
        [Inject] private RewardSpriteData _rewardSpriteData;
        [Inject] private LifeSystem _lifeSystem;
        /// <summary>
        /// Used instead of plain Instantiate so that each row's [Inject] fields receive their
        /// bindings.
        /// </summary>
        [Inject] private DiContainer _container;
        [Inject] private GlobalSignal.ClaimLifeSignal _claimLifeSignal;

        private UIWindowBehaviour uiWindowBehaviour;

        /// <summary>
        /// This is the single row for received life requests, created lazily on the first open and
        /// reused afterwards.
        /// </summary>
        private LivesInboxLayoutElementViewController askLifeInboxLayoutElement;
        private List<LivesInboxLayoutElementViewController> receiveLifeInboxLayoutElements;
        
        public override void Reset()
        {
        }

        private void OnEnable()
        {
            closeButton.onClick.AddListener(HandleOnCloseButtonClicked);          
            // uiWindowBehaviour is set in Awake, which Unity runs before OnEnable, so this
            // subscription has a target. Open then runs whenever the window reports itself active.
            uiWindowBehaviour.OnWindowActive_Evt += Open;
        }

        private void OnDisable()
        {
            closeButton.onClick.RemoveAllListeners();
            uiWindowBehaviour.OnWindowActive_Evt -= Open;
        }

        private void Awake()
        {
            uiWindowBehaviour = GetComponent<UIWindowBehaviour>();
        }

        public virtual void Open()
        {
            PopulateData();
        }

        private void PopulateData()
        {
            PopulateReceivedAskLifeDatas();
            PopulateReceivedSendLifeDatas();
        }

        private void PopulateReceivedAskLifeDatas()
        {
            // The row is instantiated, populated and parented under the list only once; later
            // opens refresh it below.
            if (askLifeInboxLayoutElement == null)
            {
                askLifeInboxLayoutElement = _container.InstantiatePrefabForComponent<LivesInboxLayoutElementViewController>(livesInboxLayoutElementPrefab);
                askLifeInboxLayoutElement.PopulateData(_bookKeepingSocialData.playerSocialData.receivedAskLifeDatas, "life.ask");

                askLifeInboxLayoutElement.transform.SetParent(inboxListParent);
                askLifeInboxLayoutElement.transform.localScale = Vector3.one;
            }

            // A null or empty request dictionary hides the row. Otherwise the row is repopulated
            // with the current data and shown.
            if (_bookKeepingSocialData.playerSocialData.receivedAskLifeDatas == null ||
                _bookKeepingSocialData.playerSocialData.receivedAskLifeDatas.Count == 0)
            {
                askLifeInboxLayoutElement.gameObject.SetActive(false);
            }
            else
            {
                askLifeInboxLayoutElement.PopulateData(_bookKeepingSocialData.playerSocialData.receivedAskLifeDatas, "life.ask");
                askLifeInboxLayoutElement.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Rows that earlier opens created are hidden first; with no received lives this then
        /// returns early.
        /// </summary>
        private void PopulateReceivedSendLifeDatas()
        {
            if (receiveLifeInboxLayoutElements != null)
            {
                foreach (var element in receiveLifeInboxLayoutElements)
                {
                    element.gameObject.SetActive(false);
                }
            }
            if(_bookKeepingSocialData.playerSocialData.receivedSendLifeDatas == null ||
                _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Count == 0)
            {
                return;
            }

            // A null or empty list is replaced with a new one, while existing rows are kept and
            // reused by index.
            if(receiveLifeInboxLayoutElements == null || receiveLifeInboxLayoutElements.Count == 0)
            {
                receiveLifeInboxLayoutElements =  new List<LivesInboxLayoutElementViewController>();
            }

            int internalLoopCount = 0;
            int instantiatedCount = 0;
            Dictionary<string, ReceivedFriendEventData> receivedFriends = new Dictionary<string, ReceivedFriendEventData>();

            foreach (var kvPair in _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas)
            {
                receivedFriends[kvPair.Key] = kvPair.Value;
                internalLoopCount++;

                // process per 5 friends, process the rest
                if (internalLoopCount % 5 != 0 && 
                    internalLoopCount != _bookKeepingSocialData.playerSocialData.receivedSendLifeDatas.Count)
                {
                    // Entries accumulate until five are held or the last entry is reached. For
                    // example, 12 entries flush at 5, 10 and 12, giving rows of 5, 5 and 2.
                    continue;
                }

                Dictionary<string, ReceivedFriendEventData> receivedEvent = receivedFriends;

                // The row at index instantiatedCount is reused if it exists; otherwise a new row
                // is created, parented and appended, so the pool only grows.
                if(instantiatedCount < receiveLifeInboxLayoutElements.Count)
                {
                    receiveLifeInboxLayoutElements[instantiatedCount].PopulateData(receivedEvent, "life.send");
                    receiveLifeInboxLayoutElements[instantiatedCount].gameObject.SetActive(true);
                }
                else
                {
                    LivesInboxLayoutElementViewController tmpLayout =
                        _container.InstantiatePrefabForComponent<LivesInboxLayoutElementViewController>(livesInboxLayoutElementPrefab);
                    tmpLayout.PopulateData(receivedEvent, "life.send");

                    tmpLayout.transform.SetParent(inboxListParent);
                    tmpLayout.transform.localScale = Vector3.one;

                    receiveLifeInboxLayoutElements.Add(tmpLayout);
                }

                instantiatedCount++;

                // A fresh dictionary per batch keeps each row's stored reference separate from the
                // next batch.
                receivedFriends = new Dictionary<string, ReceivedFriendEventData>();
            }
        }

        private void HandleOnCloseButtonClicked()
        {
            _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
        }
    }
}
