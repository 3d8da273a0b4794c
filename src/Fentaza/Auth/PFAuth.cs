/*
 * Authenticates with PlayFab using the device id. Init runs once: it reads the Android ID through
 * a Java helper class, creates a PFAuthService with the device model and OS, then hooks OnLogin to
 * record the user id and login state.
 */
using UnityEngine;

namespace Fentaza.Auth
{
    public class PFAuth : AuthBase
    {
        /// <summary>
        /// Set when a request is sent and cleared by the OnLogin handler, so overlapping login
        /// requests are refused.
        /// </summary>
        bool _isLoggingIn;

        public PFAuth ()
        {
        }
        
        public override void Init()
        {
            if (IsInitialized == false) {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.torrorix.util.DeviceInfo"))
                {
                    _authService = new PFAuthService (
                        jc.CallStatic<string>("GetAndroidID"),
                        SystemInfo.deviceModel,
                        SystemInfo.operatingSystem
                    );
                }

                this.IsInitialized = true;

                // This handler is combined with any others added later through AuthBase.OnLogin,
                // so every subscriber sees the same result.
                _authService.OnLogin += delegate (IAuthResult result) {
                    _isLoggingIn = false;
                    this.UserId = result.UserId;
                    this.IsLoggedIn = result.IsSuccess;
                };
            }
        }

        public override void Login()
        {
            // Only an initialized, logged-out instance with no request in flight sends a login;
            // the other branches just log why nothing was sent.
            if (IsInitialized && IsLoggedIn == false && _isLoggingIn == false) {
                _isLoggingIn = true;
                _authService.Login();
            } else if (IsLoggedIn) {
                Debug.LogWarning("PFAuth: Player has already logged in with PlayFab ID: " + this.UserId);
            } else if (_isLoggingIn) {
                Debug.LogWarning("PFAuth: Another PlayFab login process is already performed.");
            } else {
                Debug.LogWarning("PFAuth: Please initialize PlayFab authentication service first.");
            }
        }
    }
}
