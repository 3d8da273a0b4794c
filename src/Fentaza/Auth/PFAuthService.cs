using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;
using System;

namespace Fentaza.Auth
{
    /// <summary>
    /// Signs in to PlayFab with the device id. OnLogin gets true and the PlayFab id on success, or
    /// false and null on any failure.
    /// </summary>
    public class PFAuthService : IAuthService
    {
        public Action<bool, string> OnLogin { get; set; }
        
        string _deviceId;
        string _deviceModel;
        string _deviceOs;

        public PFAuthService (string deviceId, string deviceModel = null, string deviceOs = null)
        {
            _deviceId = deviceId;
            _deviceModel = deviceModel;
            _deviceOs = deviceOs;
        }
        
        public void Login()
        {
            Debug.Log ("PFAuthService: Logging in to PlayFab..");

            try {
                // CreateAccount true means an unknown device id creates a new account instead of
                // failing.
                var request = new LoginWithAndroidDeviceIDRequest {
                    CreateAccount = true,
                    AndroidDeviceId = _deviceId,
                    AndroidDevice = _deviceModel,
                    OS = _deviceOs
                };
                
                // The catch covers only exceptions thrown while building or sending the request;
                // server errors arrive through OnLoginFailure.
                PlayFabClientAPI.LoginWithAndroidDeviceID (request, OnLoginSuccess, OnLoginFailure);
            } catch (Exception ex) {
                Debug.LogError (ex.Message);

                if (OnLogin != null) {
                    OnLogin.Invoke(false, null);
                }
            }
        }
        
        public void Logout()
        {
            try {
                // Unlinking the device id means a later Login, with CreateAccount true, creates a
                // new account instead of reaching this one. The result callbacks are null, so
                // "Logged out!" is logged whatever the outcome.
                var request = new UnlinkAndroidDeviceIDRequest {
                    AndroidDeviceId = _deviceId
                };
                
                PlayFabClientAPI.UnlinkAndroidDeviceID (request, null, null);
            } catch (Exception ex) {
                Debug.LogError (ex.Message);
                
                // A logout exception is reported through OnLogin as a failed login.
                if (OnLogin != null) {
                    OnLogin (false, null);
                }
            }

            Debug.Log("PFAuthService: Logged out!");
        }

        private void OnLoginSuccess (LoginResult result)
        {
            Debug.Log ("PFAuthService: Logged in with PlayFab ID:" + result.PlayFabId + "\nDevice ID: " + _deviceId);
            
            if (OnLogin != null) {
                OnLogin (true, result.PlayFabId);
            }
        }

        private void OnLoginFailure (PlayFabError error)
        {
            try {
                Debug.LogError ("PFAuthService: Failed to Login:" + error.ErrorMessage);

                if (OnLogin != null) {
                    OnLogin (false, null);
                }
            } catch (System.Exception ex) {
                Debug.LogError (ex.Message);
                
                if (OnLogin != null) {
                    OnLogin (false, null);
                }
            }
        }
    }
}
