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
                // Unity's bool conversion also treats a destroyed component as missing, so this
                // returns null then.
                if (_primaryAuth == false) {
                    return null;
                }

                return _primaryAuth.UserId;
            }
        }

        public bool IsPrimaryLoggedIn
        {
            get {
                // There is no missing-auth check here, so this throws when no prefab was set.
                return _primaryAuth.IsLoggedIn;
            }
        }

        // Start login as soon as possible after all services are started
        void Awake()
        {
            // Without a prefab no auth is created, and LoginStream and IsPrimaryLoggedIn will
            // throw.
            if (primaryAuthPrefab) {
                // Create prefab instance
                GameObject primaryAuthInstance = Instantiate (primaryAuthPrefab);
                DontDestroyOnLoad (primaryAuthInstance);

                Debug.Log ("TTAuth: Default login process initiated");
                
                _primaryAuth = primaryAuthInstance.GetComponent<AuthBase> ();
                _primaryAuth.Init ();
                _primaryAuth.Login ();
            }
        }
        
        public IObservable<AuthResult> LoginStream ()
        {
            return Observable.Create<AuthResult> (o => {
                // A user id already present means the stream emits success at once. Otherwise the
                // handler added here stays attached after the stream ends, and disposing the
                // subscription does not remove it.
                if (_primaryAuth.UserId == null) {
                    _primaryAuth.OnLogin += delegate(bool isSuccess, string message) {
                        if (isSuccess) {
                            o.OnNext(new AuthResult(true, null));
                            o.OnCompleted();
                        } else {
                            // Per Rx rules, OnCompleted after OnError has no effect.
                            o.OnError(new Exception(message));
                            o.OnCompleted();
                        }
                    };
                    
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
