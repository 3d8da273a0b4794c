using UnityEngine;
using System;

namespace Fentaza.Auth
{
    public abstract class AuthBase : MonoBehaviour
    {
        protected IAuthService _authService;

        /// <summary>
        /// Forwards to the service, so reading or setting OnLogin before Init has created
        /// _authService throws NullReferenceException.
        /// </summary>
        public Action<bool, string> OnLogin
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

        public bool IsInitialized { get; protected set; }

        public bool IsLoggedIn { get; protected set; }

        public string UserId { get; protected set; }

        public abstract void Init();

        /// <summary>
        /// Before Init, Login and Logout do nothing and log nothing.
        /// </summary>
        public virtual void Login()
        {
            if (IsInitialized) {
                _authService.Login();
            }
        }

        /// <summary>
        /// Local state is cleared right away, without waiting for the service's logout to finish.
        /// </summary>
        public virtual void Logout()
        {
            if (IsInitialized) {
                _authService.Logout();

                this.IsLoggedIn = false;
                this.UserId = null;
            }
        }
    }
}
