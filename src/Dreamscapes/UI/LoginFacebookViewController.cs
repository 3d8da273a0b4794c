/*
 * Handles the Facebook button, which is raised through LoginFacebookSignal and either logs in or
 * logs out depending on TTAuth's current state. Logout first asks for confirmation, then blocks
 * the UI while TTAuth logs out and, on success, calls TTAuth's Login. Login also blocks the UI. A
 * first-time link grants the configured first-link rewards and opens the reward window, while a
 * returning login checks cloud save data for conflicts and resolves them before unblocking. Any
 * failed or null result closes the blocker and shows the no-connection notice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Fentaza;
using Fentaza.Auth;
using Zenject;
using Fentaza.CloudSave;
using ICloudSaveService = Fentaza.CloudSave.ICloudSaveService;
using Fentaza.Dreamscapes.UI;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;

namespace Dreamscapes.UI
{
    public class LoginFacebookViewController : MonoBehaviour
    {
        [Inject] LoginFacebookSignal facebookLogin;
        [Inject] UIEvent _uiEvent;
        [Inject] ICloudSaveService _cloudSaveService;
        [Inject] RewardClaimerSystem _rewardClaimerSystem;
        [Inject] RewardSpriteData rewardSpriteData;
        [Inject] GameConfigGetter _gameConfigGetter;
        [Inject] BookKeepingRewardData bookKeepingRewardData;
        [Inject] GetRewardSignal rewardSignal;
        [Inject] PlayerDataManager playerDataManager;

        private const string SERVICE_ERROR_MODAL_NAME = "cloud-save-service-error";

        void OnEnable ()
        {
            // Subscribed only while enabled, so a disabled controller ignores button presses.
            facebookLogin.Listen(OnFacebookButtonClick);
        }

        void OnDisable ()
        {
            facebookLogin.Unlisten(OnFacebookButtonClick);
        }

        void OnFacebookButtonClick()
        {
            if (TTAuth.Instance.IsFacebookLoggedIn)
            {
                LogoutFacebook();
            }
            else
            {
                LoginFacebook();
            }
        }

        void LogoutFacebook()
        {
            ModalStruct modal = new ModalStruct("confirm-logout");
            // The logout itself runs only when the player confirms; the modal is opened below with
            // this handler attached.
            modal.onYesButtonClicked += () =>
            {
                _uiEvent.ShowModal(EnumState.Transition_BlockerModal);
                TTAuth.Instance.LogoutFacebook(result =>
                {
                    if (result != null && result.IsSuccess)
                    {
                        Debug.Log("Player logged out of facebook");
                        _uiEvent.CloseModal();
                        // TTAuth.Login is called right after a successful logout, once the blocker
                        // is closed.
                        TTAuth.Instance.Login();
                    }
                    else
                    {
                        _uiEvent.CloseModal();
                        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-no-connection"));
                        Debug.Log("Logout failed");
                    }
                });
            };	
            _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, modal);
        }

        void LoginFacebook()
        {
            // The blocker modal stays up until a branch of the callback closes it.
            _uiEvent.ShowModal (EnumState.Transition_BlockerModal);
            TTAuth.Instance.LoginWithFacebook(result =>
            {
                if (result != null && result.IsSuccess)
                {
                    if (result.IsFirstLogin)
                    {
                        // On a first link, the blocker closes before the rewards are claimed and
                        // the reward window opens.
                        _uiEvent.CloseModal();
                        ClaimFirstFacebookLinkReward();
                    }
                    else
                    {
                        // For returning logins, the blocker is closed only in
                        // ResolveDataConflict's completion callback, so the UI stays blocked while
                        // cloud data is checked and resolved.
                        _cloudSaveService.CheckDataConflict(error =>
                            {
                                CloudSaveDataHelper.ResolveDataConflict(error, _cloudSaveService, _uiEvent, () =>
                                    {
                                        _uiEvent.CloseModal();
                                    }, playerDataManager);
                            });
                    }
                }
                else
                {
                    // A null result is logged as an error but still takes the same failure path as
                    // an unsuccessful result.
                    if (result == null)
                    {
                        Debug.LogError ("FB Login result is null");
                    }
                    _uiEvent.CloseModal ();
                    _uiEvent.TriggerChangeActiveState (EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct ("notif-no-connection"));
                    Debug.Log("Login failed");
                }
            });
        }

        void ClaimFirstFacebookLinkReward()
        {
            var rewards = _gameConfigGetter.GameConfig_Rewards_GetFirstFacebookLinkRewards();
            // Rewards are claimed first; their title and view data are then stored in
            // bookKeepingRewardData before the reward state is entered and the signal fires.
            _rewardClaimerSystem.ClaimRewardList(rewards);

            bookKeepingRewardData.SetRewardTitle("UI-new/window/title/connect");
            bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertRewardsToRewardViewDatas(rewards.Cast<IRewardData>().ToList()));

            _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu_Reward, new ModalStruct());
            rewardSignal.Fire();
        }
    }
}
