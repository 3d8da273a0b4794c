/*
 * Wraps the PlayFab client calls for Android device-id login, device unlinking and server time.
 * Login asks PlayFab to create an account when the device is unknown. Success, server failure and
 * exceptions raised while sending are all reported through OnLogin as a PFAuthResult. Logout
 * unlinks the device id without callbacks and logs completion as soon as the request is issued.
 */
using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;
using System;

namespace Fentaza.Auth
{
    /// <summary>
    /// Signs in to PlayFab with the device id. OnLogin gets a result with the PlayFab id on success,
    /// or a failed result with the error.
    /// </summary>
    public class PFAuthService : IAuthService
    {
        public Action<IAuthResult> OnLogin { get; set; }
        public Action<bool> OnLogout { get; set; }
        
        string _deviceId;
        string _deviceModel;
        string _deviceOs;

        /// <summary>
        /// Device model and OS are optional and default to null.
        /// </summary>
        public PFAuthService (string deviceId, string deviceModel = null, string deviceOs = null)
        {
            _deviceId = deviceId;
            _deviceModel = deviceModel;
            _deviceOs = deviceOs;
        }
        
        public void Login()
        {
            Debug.Log ("PFAuthService: Logging in to PlayFab..");

            // The try only catches exceptions thrown while building or sending the request;
            // server-side failures arrive later in OnLoginFailure.
            try {
                var request = new LoginWithAndroidDeviceIDRequest {
                    CreateAccount = true,
                    AndroidDeviceId = _deviceId,
                    AndroidDevice = _deviceModel,
                    OS = _deviceOs
                };
                
                PlayFabClientAPI.LoginWithAndroidDeviceID (request, OnLoginSuccess, OnLoginFailure);
            } catch (Exception ex) {
                Debug.LogError (ex.Message);

                if (OnLogin != null) {
                    OnLogin.Invoke(new PFAuthResult(ex));
                }
            }
        }
        
        public void Logout()
        {
            try {
                var request = new UnlinkAndroidDeviceIDRequest {
                    AndroidDeviceId = _deviceId
                };
                
                // With both callbacks null, the outcome of the unlink is never observed, and the
                // log line below runs regardless of it.
                PlayFabClientAPI.UnlinkAndroidDeviceID (request, null, null);
            } catch (Exception ex) {
                Debug.LogError (ex.Message);
                
                if (OnLogin != null) {
                    OnLogin (new PFAuthResult(ex));
                }
            }

            Debug.Log("PFAuthService: Logged out!");
        }

        /// <summary>
        /// The time of the PlayFab server, in UTC.
        /// </summary>
        public void GetServerTime(Action<IGetTimeResult> onGetTime)
        {
            // On success the server time is wrapped in a result; on error the message becomes an
            // exception inside a failed result, so onGetTime is called exactly once either way.
            PlayFabClientAPI.GetTime (new GetTimeRequest (),
                result => onGetTime (new CotcGetTimeResult (result.Time)),
                error => onGetTime (new CotcGetTimeResult (false, new Exception (error.ErrorMessage))));
        }

        /// <summary>
        /// The PlayFab id passed here is what PFAuth stores as UserId.
        /// </summary>
        private void OnLoginSuccess (LoginResult result)
        {
            Debug.Log ("PFAuthService: Logged in with PlayFab ID:" + result.PlayFabId + "\nDevice ID: " + _deviceId);
            
            if (OnLogin != null) {
                OnLogin (new PFAuthResult(result.PlayFabId));
            }
        }

        /// <summary>
        /// If a subscriber throws during the first invocation, the catch invokes OnLogin a second
        /// time with that exception.
        /// </summary>
        private void OnLoginFailure (PlayFabError error)
        {
            try {
                Debug.LogError ("PFAuthService: Failed to Login:" + error.ErrorMessage);

                if (OnLogin != null) {
                    OnLogin (new PFAuthResult(new Exception(error.ErrorMessage)));
                }
            } catch (System.Exception ex) {
                Debug.LogError (ex.Message);
                
                if (OnLogin != null) {
                    OnLogin (new PFAuthResult(ex));
                }
            }
        }
    }
}
