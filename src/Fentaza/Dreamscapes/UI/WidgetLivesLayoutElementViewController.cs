/*
 * Drives the lives inbox button and its notification dot. While enabled, the dot is recomputed
 * from the player's social data whenever a social event is sent or received, a life is claimed, or
 * the new-request flag changes. A click blocks the UI and fetches the needed social data. It then
 * opens the inbox if there is something to show, or an empty-inbox notice otherwise, with a
 * no-connection notice on any error.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using UniRx;

using Fentaza.Dreamscapes.GlobalSignal;
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class WidgetLivesLayoutElementViewController : PrefabBasedMono
    {
        public Button buttonWidgetLives;
        public Transform indicator;

        // Dependency Injected
        [Inject] private UIEvent _uiEvent;
        [Inject] private SocialService _socialService;
        [Inject] private BookKeepingSocialData _bookKeepingSocialData;
        [Inject] private SendSocialEventSignal sendSocialEventSignal;
        [Inject] private ClaimLifeSignal claimLifeSignal;
        [Inject] private ReceiveSocialEventSignal receiveSocialEventSignal;

        public override void Reset()
        {
            
        }
        
        private void OnEnable()
        {
            buttonWidgetLives.onClick.AddListener(HandleOnWidgetLivesButtonClicked);
            sendSocialEventSignal.Listen(OnSendSocialEvent);
            receiveSocialEventSignal.Listen(OnReceiveSocialEvent);
            claimLifeSignal.Listen(OnClaimLife);
            indicator.gameObject.SetActive(_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator());

            // New requests arriving through the event loop light the indicator.
            _bookKeepingSocialData.isReceivingNewRequest
                .ObserveEveryValueChanged(x => x.Value)
                .Subscribe(isTrue =>
                {
                    // ObserveEveryValueChanged checks the flag every frame and emits only when it
                    // differs from the last value. The emitted value is ignored, and the dot
                    // simply re-reads the social data. AddTo(this) ends the subscription when this
                    // object is destroyed, not when it is disabled.
                    indicator.gameObject.SetActive(_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator());
                }).AddTo(this);
        }

        private void OnDisable()
        {
            // Each Listen in OnEnable has a matching Unlisten here, so the handlers stop updating
            // the dot while the widget is inactive.
            buttonWidgetLives.onClick.RemoveListener(HandleOnWidgetLivesButtonClicked);
            sendSocialEventSignal.Unlisten(OnSendSocialEvent);
            receiveSocialEventSignal.Unlisten(OnReceiveSocialEvent);
            claimLifeSignal.Unlisten(OnClaimLife);
        }

        /// <summary>
        /// This handler and the two below ignore their arguments and only refresh the dot.
        /// </summary>
        private void OnSendSocialEvent(AnalyticsConst.SocialEventType eventType, int count)
        {
            indicator.gameObject.SetActive(_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator());
        }

        private void OnReceiveSocialEvent(AnalyticsConst.SocialEventType eventType, int count)
        {
            indicator.gameObject.SetActive(_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator());
        }

        private void OnClaimLife(int count)
        {
            indicator.gameObject.SetActive(_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator());
        }

        private void HandleOnWidgetLivesButtonClicked()
        {
            _uiEvent.ShowModal(EnumState.Transition_BlockerModal);

            // Once social data has been fetched, only new requests are requested. Otherwise
            // friends, player social data, friend scores and new requests are fetched in that
            // order, each SelectMany starting the next call after the previous one emits, and the
            // chain yields the new-requests result.
            var observable = _bookKeepingSocialData.hasFetchedSocialData ?
                 _socialService.FetchNewRequests().Select(fetchRequestsRes => fetchRequestsRes) :
                    _socialService.FetchFriendData()
                        .SelectMany(fetchFriendsRes => _socialService.FetchPlayerSocialData(), (fetchFriendsRes, fetchSocialPlayerDataRes) => new { fetchFriendsRes, fetchSocialPlayerDataRes })
                        .SelectMany(a => _socialService.FetchFriendScores(), (a, fetchScoresRes) => new { a, fetchScoresRes })
                        .SelectMany(a => _socialService.FetchNewRequests(), (a, fetchRequestsRes) => fetchRequestsRes);
                        
            observable.Subscribe(res =>
            {
                // The same check that drives the dot chooses between the inbox and the empty-inbox
                // modal, now evaluated against the freshly fetched data.
                if (_bookKeepingSocialData.playerSocialData.ShouldShowInboxWidgetIndicator())
                {
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Lives_Inbox);
                }
                else
                {
                    _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-empty-inbox"));
                }
            }, ex =>
            {
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-no-connection"));
            });
        }
    }
}
