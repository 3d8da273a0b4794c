/*
 * Singleton front end for the game's primary authentication component. On Awake, if a prefab is
 * assigned, it instantiates the prefab, keeps it across scenes, initializes its AuthBase, relays
 * successful login and logout as static events, and starts logging in. The other members delegate
 * to that AuthBase. PrimaryUserId is the only one that guards against it being absent. LoginStream
 * wraps a login as a one-shot observable.
 */
using System;
using UniRx;
using UnityEngine;

namespace Fentaza.Auth
{
    public class TTAuth: Singleton<TTAuth>
    {
        public GameObject primaryAuthPrefab;

        AuthBase _primaryAuth;

        protected TTAuth ()
        {
        }

        public string PrimaryUserId
        {
            get {
                // Unity's Object comparison treats an unassigned or destroyed component as false,
                // so this returns null instead of throwing; AFAnalyticsService relies on that when
                // it reads the id.
                if (_primaryAuth == false) {
                    return null;
                }

                return _primaryAuth.UserId;
            }
        }

        public bool IsPrimaryLoggedIn
        {
            get {
                return _primaryAuth.IsLoggedIn;
            }
        }

        /// <summary>
        /// Raised on every successful login and logout of the primary auth.
        /// </summary>
        public static event Action OnLoginE;
        public static event Action OnLogoutE;

        public bool IsFacebookLoggedIn
        {
            get {
                return _primaryAuth.IsFacebookLoggedIn;
            }
        }

        public void Login ()
        {
            _primaryAuth.Login ();
        }

        /// <summary>
        /// The callback gets the result of this login only; it is then detached.
        /// </summary>
        public void LoginWithFacebook (Action<IFacebookAuthResult> callback)
        {
            // The handler is declared first as null so the lambda can refer to itself and detach
            // after one result.
            Action<IFacebookAuthResult> handler = null;
            handler = result => {
                _primaryAuth.OnFacebookLogin -= handler;
                callback (result);
            };
            _primaryAuth.OnFacebookLogin += handler;
            _primaryAuth.LoginWithFacebook ();
        }

        public void LogoutFacebook (Action<IFacebookLogoutResult> callback)
        {
            Action<IFacebookLogoutResult> handler = null;
            handler = result => {
                _primaryAuth.OnFacebookLogout -= handler;
                callback (result);
            };
            _primaryAuth.OnFacebookLogout += handler;
            _primaryAuth.LogoutFromFacebook ();
        }

        public void GetServerTime (Action<IGetTimeResult> onGetTime)
        {
            _primaryAuth.GetServerTime (onGetTime);
        }

        // Start login as soon as possible after all services are started
        void Awake()
        {
            // Without a prefab, _primaryAuth stays null, and every member except PrimaryUserId
            // would then dereference null.
            if (primaryAuthPrefab) {
                // Create prefab instance
                GameObject primaryAuthInstance = Instantiate (primaryAuthPrefab);
                DontDestroyOnLoad (primaryAuthInstance);

                Debug.Log ("TTAuth: Default login process initiated");
                
                _primaryAuth = primaryAuthInstance.GetComponent<AuthBase> ();
                // Init must come before subscribing, because the OnLogin and OnLogout properties
                // forward to the service that Init creates.
                _primaryAuth.Init ();
                _primaryAuth.OnLogin += result => {
                    if (result.IsSuccess && OnLoginE != null) OnLoginE ();
                };
                _primaryAuth.OnLogout += isSuccess => {
                    if (isSuccess && OnLogoutE != null) OnLogoutE ();
                };
                // Login is called after the handlers are attached, so the first successful result
                // raises OnLoginE.
                _primaryAuth.Login ();
            }
        }
        
        public IObservable<AuthResult> LoginStream ()
        {
            return Observable.Create<AuthResult> (o => {
                // When a user id is already known, success is emitted at once and no login is
                // requested.
                if (string.IsNullOrEmpty (_primaryAuth.UserId)) {
                    _primaryAuth.OnLogin += delegate(IAuthResult result) {
                        if (result.IsSuccess) {
                            o.OnNext(new AuthResult(true, null));
                            o.OnCompleted();
                        } else {
                            // A failed result without an Error still errors the stream, using a
                            // generic exception.
                            o.OnError(result.Error ?? new Exception("Login failed"));
                            o.OnCompleted();
                        }
                    };
                    
                    // If a login is already in flight, PFAuth only logs a warning here, but the
                    // handler above still receives the result of the running login.
                    _primaryAuth.Login ();
                } else {
                    o.OnNext (new AuthResult (true, null));
                    o.OnCompleted ();
                }

                return Disposable.Empty;
            });
        }
    }
}
