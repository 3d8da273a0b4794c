/*
 * Base Unity component for authentication providers. A subclass's Init assigns _authService, and
 * optionally _facebookService. The callback properties read and write delegates stored on those
 * services, so they work only after the matching service exists. Login and Logout do nothing until
 * IsInitialized is set.
 */
using UnityEngine;
using System;

namespace Fentaza.Auth
{
    public abstract class AuthBase : MonoBehaviour
    {
        protected IAuthService _authService;
        protected IFacebookAuthService _facebookService;

        /// <summary>
        /// A += on this property reads the service's delegate and writes back the combined one, so
        /// handlers end up attached to the service itself.
        /// </summary>
        public Action<IAuthResult> OnLogin
        {
            get
            {
                return _authService.OnLogin;
            }

            set
            {
                _authService.OnLogin = value;
            }
        }

        public Action<bool> OnLogout
        {
            get { return _authService.OnLogout; }
            set { _authService.OnLogout = value; }
        }

        /// <summary>
        /// Forward to the Facebook service; only auths with Facebook sign-in create one.
        /// </summary>
        public Action<IFacebookAuthResult> OnFacebookLogin
        {
            get { return _facebookService.OnFacebookLogin; }
            set { _facebookService.OnFacebookLogin = value; }
        }

        public Action<IFacebookLogoutResult> OnFacebookLogout
        {
            get { return _facebookService.OnFacebookLogout; }
            set { _facebookService.OnFacebookLogout = value; }
        }

        public bool IsInitialized { get; protected set; }

        public bool IsLoggedIn { get; protected set; }

        public string UserId { get; protected set; }

        public string FacebookId { get; protected set; }

        public virtual bool IsFacebookLoggedIn { get { return false; } }

        public virtual AppENV Env { get; set; }

        public abstract void Init();

        public virtual void Login()
        {
            if (IsInitialized) {
                _authService.Login();
            }
        }

        /// <summary>
        /// IsLoggedIn and UserId are cleared as soon as logout is requested, without waiting for
        /// the service to report an outcome.
        /// </summary>
        public virtual void Logout()
        {
            if (IsInitialized) {
                _authService.Logout();

                this.IsLoggedIn = false;
                this.UserId = null;
            }
        }

        /// <summary>
        /// Auths without Facebook sign-in ignore these.
        /// </summary>
        public virtual void LoginWithFacebook()
        {
        }

        public virtual void LogoutFromFacebook()
        {
        }

        /// <summary>
        /// Unlike Login and Logout, this does not check IsInitialized before using the service.
        /// </summary>
        public virtual void GetServerTime(Action<IGetTimeResult> onGetTime)
        {
            _authService.GetServerTime(onGetTime);
        }
    }
}
