/*
 * Signs a player in to the CotC cloud, either anonymously or through Facebook, and reports the
 * results through static events and per-instance callbacks. It keeps the session's gamer
 * credentials in PlayerPrefs so a later start can resume that session. Every entry point first
 * subscribes to Init, which creates the SDK GameObject once and caches the Cloud; the login
 * streams are subscribed only after Init emits, so they can read Cloud. CotC promise calls are
 * wrapped as single-value observables with Observable.Create. Both logins fetch the profile
 * outline's email before they fire their callbacks. Logout resets the stored credentials to their
 * defaults, so the next plain login takes the anonymous path.
 */
using System;

using CotcSdk;

using DG.Tweening;

using Facebook.Unity;

using UniRx;

using UnityEngine;

using Fentaza.Facebook;

namespace Fentaza.Auth.Cotc
{
    public class CotcService : IAuthService, IFacebookAuthService
    {
        /// <summary>
        /// Pairs the gamer returned by a Facebook login with a flag: true when an existing account
        /// was converted, and false for a plain Facebook login, including the fallback after
        /// UserExists.
        /// </summary>
        private struct FacebookLoginResult
        {
            public readonly Gamer gamer;
            public readonly bool IsFirstLogin;

            public FacebookLoginResult(Gamer gamer, bool isFirstLogin)
            {
                this.gamer = gamer;
                this.IsFirstLogin = isFirstLogin;
            }
        }

        /// <summary>
        /// isResumeSession is true only when IAuthService.Login took the stored-credential path;
        /// the Facebook login always passes false.
        /// </summary>
        public delegate void OnLoggedInHandler(Gamer gamer, bool isResumeSession);
        public delegate void OnLoggedOutHandler();

        private const string GAMER_ID_SAVE_KEY = "COTCGamerId";
        private const string GAMER_SECRET_SAVE_KEY = "COTCGamerSecret";

        /// <summary>
        /// Sentinel that GamerID returns when nothing is stored and that logout writes back;
        /// IAuthService.Login compares against it to choose between resuming and an anonymous
        /// login.
        /// </summary>
        private const string DEFAULT_GAMER_ID = "GamerId";
        private const string DEFAULT_GAMER_SECRET = "GamerSecret";

        /// <summary>
        /// Created lazily by Init on a GameObject that survives scene loads; LogoutStream asks it
        /// for the cloud directly instead of going through Init.
        /// </summary>
        private CotcGameObject cotc = null;
        /// <summary>
        /// Cached after the first successful GetCloud in Init. ResumeSession, LoginAnonymous,
        /// LoginWithFacebook and GetServerTime read it, so Init must have emitted before they run.
        /// </summary>
        private Cloud Cloud;

        public CotcService()
        {
            this.cotc = null;
            IsLoggedIn = false;
            IsFacebookLoggedIn = false;
        }

        /// <summary>
        /// Static, so subscribers hear from every CotcService instance; raised only after the email
        /// lookup has finished.
        /// </summary>
        public static event OnLoggedInHandler OnLoggedIn;
        public static event OnLoggedOutHandler OnLoggedOut;

        /// <summary>
        /// Persisted in PlayerPrefs so a restart can resume the session; it returns
        /// DEFAULT_GAMER_ID until a login stores a real id.
        /// </summary>
        private string GamerID
        {
            get => PlayerPrefs.GetString(GAMER_ID_SAVE_KEY, DEFAULT_GAMER_ID);

            set
            {
                Debug.Log($"Set gamer id = {value}");

                PlayerPrefs.SetString(GAMER_ID_SAVE_KEY, value);
            }
        }

        /// <summary>
        /// Goes with GamerID: it is written on every successful login, reset to
        /// DEFAULT_GAMER_SECRET on logout and passed to Cloud.ResumeSession.
        /// </summary>
        private string GamerSecret
        {
            get => PlayerPrefs.GetString(DEFAULT_GAMER_SECRET, DEFAULT_GAMER_SECRET);

            set
            {
                Debug.Log("Set gamer secret");

                PlayerPrefs.SetString(DEFAULT_GAMER_SECRET, value);
            }
        }

        /// <summary>
        /// Set by both logins and cleared only by the Facebook logout. LoginWithFacebookCredential
        /// converts this gamer's account when it is non-null, and LogoutStream and
        /// FetchProfilePictureFromCotcServer read it.
        /// </summary>
        private Gamer currentGamer;
        private DomainEventLoop gamerLoop;

        public bool IsLoggedIn { get; private set; }
        public bool IsFacebookLoggedIn { get; private set; }

        public Action<bool> OnLogout { get; set; }

        public Action<IAuthResult> OnLogin { get; set; }
        public Action<IFacebookAuthResult> OnFacebookLogin { get; set; }
        public Action<IFacebookLogoutResult> OnFacebookLogout { get; set; }

        /// <summary>
        /// Runs the Facebook SDK login, then signs in to CotC with the resulting token. A null
        /// token, a failed CotC stream or an exception while setting the stream up each end in an
        /// OnFacebookLogin error result.
        /// </summary>
        void IFacebookAuthService.Login()
        {
            // succ handler
            Action<AccessToken> facebookLoginSucceed = (token) =>
            {
                // FacebookService passes a null token for any Facebook failure, including a
                // cancelled dialog.
                if (token == null)
                {
                    if (OnFacebookLogin != null)
                    {
                        OnFacebookLogin.Invoke(new CotcFacebookAuthResult(new Exception("Login error")));
                    }

                    Debug.LogError("FB token is null");
                    return;
                }

                try
                {
                    // Init must emit before the credential login subscribes, because that login
                    // reads Cloud.
                    var loginToCotcStream = Init()
                        .SelectMany(_ => LoginWithFacebookCredential(token.UserId, token.TokenString));

                    loginToCotcStream
                        .Subscribe((FacebookLoginResult result) =>
                        {
                            // save cached ids
                            GamerID = result.gamer.GamerId;
                            // Storing these credentials makes the next IAuthService.Login resume
                            // this Facebook-linked gamer instead of creating an anonymous one.
                            GamerSecret = result.gamer.GamerSecret;
                            currentGamer = result.gamer;

                            // set flags and trigger events
                            IsFacebookLoggedIn = true;
                            IsLoggedIn = true;

                            // If this email lookup fails, the error is logged and OnLoggedIn,
                            // OnLogin and OnFacebookLogin still fire, with no email.
                            FetchOutlineEmail(result.gamer)
                                .Catch((Exception ex) =>
                                {
                                    Debug.LogError("Failed to fetch outline email!");
                                    Debug.LogException(ex);
                                    return Observable.Return<string>(null);
                                })
                                .Subscribe((string email) =>
                                {
                                    // An empty email is passed on as null, so OnLogin subscribers
                                    // see a single value for no email.
                                    if (String.IsNullOrEmpty(email))
                                    {
                                        email = null;
                                    }

                                    if (OnLoggedIn != null)
                                    {
                                        OnLoggedIn(result.gamer, isResumeSession: false);
                                    }

                                    if (OnLogin != null)
                                    {
                                        OnLogin(new CotcAuthResult(userId: result.gamer.GamerId, email: email));
                                    }

                                    if (OnFacebookLogin != null)
                                    {
                                        OnFacebookLogin(new CotcFacebookAuthResult(accessToken: token.TokenString, userId: token.UserId, isFirstLogin: result.IsFirstLogin));
                                    }

                                });
                        },
                        (Exception err) =>
                        {
                            // The CotC error itself is dropped here; subscribers get a generic
                            // Login error, and IsLoggedIn and the stored ids stay as they were.
                            if (OnFacebookLogin != null)
                            {
                                OnFacebookLogin.Invoke(new CotcFacebookAuthResult(new Exception("Login error")));
                            }
                        });
                }
                catch (Exception e)
                {
                    // Catches only exceptions thrown while the stream is built and subscribed;
                    // errors raised later inside the stream go to the error handler above.
                    Debug.LogError("Cloud save Exception at Login(): " + e.GetType());
                    Debug.LogError("Exception stack trace: " + e.StackTrace);
                    if (OnFacebookLogin != null)
                    {
                        OnFacebookLogin.Invoke(new CotcFacebookAuthResult(new Exception("Login error")));
                    }
                }
            };

            FacebookService.LoginFacebook(facebookLoginSucceed);
        }

        /// <summary>
        /// Clears the Facebook flag, IsLoggedIn and the current gamer. The Facebook SDK session
        /// stays open.
        /// </summary>
        void IFacebookAuthService.Logout()
        {
            LogoutStream()
                .Subscribe(obs =>
                {
                    IsFacebookLoggedIn = false;
                    IsLoggedIn = false;
                    currentGamer = null;

                    if (OnLoggedOut != null)
                    {
                        OnLoggedOut();
                    }

                    OnLogout.SafeInvokeCallback(true);
                    OnFacebookLogout.SafeInvokeCallback(new CotcFacebookLogoutResult(true, null));
                },
                ex =>
                {
                    // On failure both callbacks report false, and the flags and currentGamer are
                    // left unchanged.
                    OnLogout.SafeInvokeCallback(false);
                    OnFacebookLogout.SafeInvokeCallback(new CotcFacebookLogoutResult(false, null));
                });
        }

        /// <summary>
        /// Resumes the stored session when GamerID holds a real id; otherwise it creates an
        /// anonymous gamer. Either way the credentials are saved again and the Facebook flag is
        /// taken from the gamer's network. For example, after a logout GamerID reads
        /// DEFAULT_GAMER_ID, so the anonymous branch runs.
        /// </summary>
        void IAuthService.Login()
        {
            bool isResumeSession = false;

            IObservable<Gamer> loginStream;
            if (GamerID != DEFAULT_GAMER_ID)
            {
                Debug.Log($"Gamer id = {GamerID}");

                // ResumeSession and LoginAnonymous are lazy, so creating them here touches neither
                // Cloud nor the network until the SelectMany below subscribes after Init.
                loginStream = ResumeSession();
                isResumeSession = true;
            }
            else
            {
                loginStream = LoginAnonymous();
            }

            Init()
                .SelectMany(_ => loginStream)
                .Subscribe(
                    gamer =>
                    {
                        currentGamer = gamer;
                        GamerID = gamer.GamerId;
                        GamerSecret = gamer.GamerSecret;
                        // A resumed session whose gamer was created or converted through Facebook
                        // reports Facebook as its network, so the flag is restored without the
                        // Facebook SDK.
                        IsFacebookLoggedIn = gamer.Network == LoginNetwork.Facebook;

                        IsLoggedIn = true;

                        // fetch email
                        FetchOutlineEmail(gamer)
                            .Subscribe(email =>
                                {
                                    if (String.IsNullOrEmpty(email))
                                    {
                                        email = null;
                                    }
                                    if (OnLoggedIn != null)
                                    {
                                        OnLoggedIn(gamer, isResumeSession);
                                    }

                                    if (OnLogin != null)
                                    {
                                        OnLogin(new CotcAuthResult(gamer.GamerId, email));
                                    }

                                },
                                ex =>
                                {
                                    // When the email lookup fails, only OnLogin fires, with an
                                    // empty email; OnLoggedIn is not raised even though IsLoggedIn
                                    // is already true.
                                    Debug.LogError("Failed to fetch outline email!");
                                    Debug.LogException(ex);

                                    if (OnLogin != null)
                                    {
                                        OnLogin(new CotcAuthResult(gamer.GamerId, String.Empty));
                                    }
                                });
                    },
                    ex =>
                    {
                        if (OnLogin != null)
                        {
                            // A failed resume or anonymous login reports empty ids with the third
                            // argument false and leaves IsLoggedIn unchanged.
                            OnLogin(new CotcAuthResult(String.Empty, String.Empty, false));
                        }
                    });
        }

        /// <summary>
        /// Unlike the Facebook logout, this leaves IsFacebookLoggedIn and currentGamer as they are;
        /// LogoutStream still resets the stored credentials.
        /// </summary>
        void IAuthService.Logout()
        {
            LogoutStream()
                .Subscribe(obs =>
                            {
                                IsLoggedIn = false;

                                if (OnLoggedOut != null)
                                {
                                    OnLoggedOut();
                                }

                                OnLogout.SafeInvokeCallback(true);
                            },
                            ex => OnLogout.SafeInvokeCallback(false));
        }



        /// <summary>
        /// Emits the Cloud once the SDK is ready. The first call creates the GameObject; the cloud
        /// request runs a frame later, and its result is stored in Cloud so later calls emit it
        /// without another request. Disposing the subscription cancels nothing.
        /// </summary>
        private IObservable<Cloud> Init()
        {
            return Observable.Create<Cloud>(
                obs =>
                {
                    if (cotc == null)
                    {
                        var go = new UnityEngine.GameObject("CotCsdk");
                        UnityEngine.Object.DontDestroyOnLoad(go);
                        this.cotc = go.AddComponent<CotcGameObject>();
                    }

                    // Both branches deliver on the next frame, even when Cloud is already cached.
                    Observable.NextFrame()
                        .Subscribe(x =>
                        {
                            if (Cloud != null)
                            {
                                obs.OnNext(Cloud);
                                obs.OnCompleted();
                            }
                            else
                            {
                                cotc.GetCloud()
                                    .Done(cloud =>
                                    {
                                        Cloud = cloud;
                                        obs.OnNext(Cloud);
                                        obs.OnCompleted();
                                    });
                            }
                        });

                    return Disposable.Empty;
                });
        }

        /// <summary>
        /// Signs back in with the stored GamerID and GamerSecret; it reads Cloud, so it must be
        /// subscribed after Init has emitted.
        /// </summary>
        private IObservable<Gamer> ResumeSession()
        {
            return Observable.Create<Gamer>(obs =>
            {
                Cloud.ResumeSession(GamerID, GamerSecret, null)
                    .Done(
                        gamer =>
                        {
                            obs.OnNext(gamer);
                            obs.OnCompleted();
                        },
                        ex =>
                        {
                            obs.OnError(ex);
                        });
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Every caller here passes no arguments, so the null branch runs, creating a new anonymous
        /// gamer with the options from CreateLoginOptions.
        /// </summary>
        private IObservable<Gamer> LoginAnonymous(string gamerId = null, string gamerSecret = null)
        {
            return Observable.Create<Gamer>(obs =>
            {
                var decodable = CreateLoginOptions();
                if (gamerId == null || gamerSecret == null)
                {
                    Cloud.LoginAnonymously(decodable)
                        .Done(
                            gamer =>
                            {
                                Debug.Log($"Gamer id = {gamer.GamerId}");
                                obs.OnNext(gamer);
                                obs.OnCompleted();
                            },
                            ex =>
                            {
                                obs.OnError(ex);
                            });
                }

                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Emits the email found under profile in the gamer's outline, which may be null or empty;
        /// both logins turn empty into null.
        /// </summary>
        private IObservable<String> FetchOutlineEmail(Gamer gamer)
        {
            return Observable.Create<String>(obs =>
            {
                gamer.Profile.Outline()
                    .Done(
                        outlineRes =>
                        {
                            var email = (String)outlineRes["profile"]["email"];
                            Debug.Log($"Network ID = {email}");
                            //call success callback
                            obs.OnNext(email);
                            obs.OnCompleted();
                        },
                        ex =>
                        {
                            obs.OnError(ex);
                        });
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Emits once the current gamer's Facebook link is removed; currentGamer must be set before
        /// subscribing.
        /// </summary>
        private IObservable<Unit> UnlinkFacebook()
        {
            return Observable.Create<Unit>(obs =>
            {
                currentGamer.Account.Unlink(LoginNetwork.Facebook)
                    .Done(x =>
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                        Debug.Log("unlinked");
                    });
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Options sent with the anonymous and Facebook logins: thenBatch names the private-domain
        /// batch CreateCloudSaveKey, with a CloudSave key and a placeholder value as its params,
        /// and noBusinessManager is set to true.
        /// </summary>
        private Bundle CreateLoginOptions()
        {
            Bundle keyValuePair = Bundle.CreateObject();
            keyValuePair["CloudSaveKey"] = "CloudSave";
            keyValuePair["CloudSaveValue"] = "Empty value";

            Bundle funcValue = Bundle.CreateObject();
            funcValue["domain"] = "private";
            funcValue["name"] = "CreateCloudSaveKey";
            funcValue["params"] = keyValuePair;

            Bundle decodable = Bundle.CreateObject();
            decodable["thenBatch"] = funcValue;
            decodable["noBusinessManager"] = true;

            return decodable;
        }

        /// <summary>
        /// Logs the current gamer out through the cloud obtained from cotc, then resets GamerID and
        /// GamerSecret to their defaults so the next IAuthService.Login signs in anonymously. A
        /// failure at either step is passed on as an error, and callers update the flags
        /// themselves.
        /// </summary>
        private IObservable<Unit> LogoutStream()
        {
            return Observable.Create<Unit>(
                obs =>
                {
                    this.cotc.GetCloud()
                        .Done(cloud =>
                        {
                            cloud.Logout(currentGamer)
                                .Done(
                                    done =>
                                    {
                                        GamerID = DEFAULT_GAMER_ID;
                                        GamerSecret = DEFAULT_GAMER_SECRET;
                                        obs.OnNext(Unit.Default);
                                        obs.OnCompleted();
                                    },
                                    ex =>
                                    {
                                        obs.OnError(ex);
                                    });
                        },
                        obj =>
                        {
                            obs.OnError(obj);
                        });

                    return Disposable.Empty;
                }
            );
        }

        /// <summary>
        /// Plain Facebook login, used when there is no current gamer or when the account conversion
        /// reports UserExists. IsFirstLogin is false, and a failure becomes an exception that
        /// carries the CotC error code and information.
        /// </summary>
        private IObservable<FacebookLoginResult> LoginWithFacebook(string userId, string facebookToken)
        {
            return Observable.Create<FacebookLoginResult>(obs =>
            {
                Cloud.Login(LoginNetwork.Facebook, userId, facebookToken, false, CreateLoginOptions())
                    .Done(
                        gamer =>
                        {
                            Debug.Log($"Gamer id = {gamer.GamerId}");
                            obs.OnNext(new FacebookLoginResult(gamer, false));
                            obs.OnCompleted();
                        },
                        ex2 =>
                        {
                            var cotcException = (CotcException)ex2;
                            obs.OnError(new Exception($"Failed to link: {cotcException.ErrorCode} ({cotcException.ErrorInformation})"));
                        }
                    );

                return Disposable.Empty;
            });
        }

        /// <summary>
        /// With a current gamer, this converts that account to Facebook and reports IsFirstLogin
        /// true; without one, it logs in with Facebook directly. After a conversion error,
        /// NetworkError fails at once, a UserExists message falls back to LoginWithFacebook, and
        /// any other error fails with a generic message.
        /// </summary>
        private IObservable<FacebookLoginResult> LoginWithFacebookCredential(string userId, string facebookToken)
        {
            return Observable.Create<FacebookLoginResult>(
                obs =>
                {
                    if (currentGamer != null)
                    {
                        currentGamer.Account.Convert(LoginNetwork.Facebook.Describe(), userId, facebookToken)
                            .Done(linkres =>
                            {
                                Debug.Log($"Linkres = {linkres}");
                                Debug.Log($"Gamer id ={currentGamer.GamerId}");
                                Debug.Log($"Network = {currentGamer.Network}");

                                // Emits the gamer object already held; the Convert result is only
                                // logged.
                                obs.OnNext(new FacebookLoginResult(currentGamer, true));
                                obs.OnCompleted();
                            },
                            ex =>
                            {
                                var cotcException = (CotcException)ex;
                                if (cotcException == null)
                                {
                                    Debug.LogError("CotcException error is null");
                                    obs.OnError(new Exception());
                                    return;
                                }

                                Debug.Log($"Cotc Error code: {cotcException.ErrorCode.ToString()}");

                                // network error = no need to relogin
                                if (cotcException.ErrorCode == ErrorCode.NetworkError)
                                {
                                    obs.OnError(new Exception("Cloud save network error"));
                                }
                                else if (cotcException.ServerData != null && cotcException.ServerData["message"] != null && String.Equals(cotcException.ServerData["message"].ToString(), "\"UserExists\""))
                                {
                                    Debug.Log("user already registered");
                                    var loginStream = LoginWithFacebook(userId, facebookToken);
                                    loginStream.Subscribe(
                                    next =>
                                    {
                                        obs.OnNext(next);
                                        obs.OnCompleted();
                                    },
                                    exc =>
                                    {
                                        obs.OnError(exc);
                                    });
                                }
                                else
                                {
                                    obs.OnError(new Exception("Error in cotc connecting"));
                                }
                            }
                        );
                    }
                    else
                    {
                        var loginStream = LoginWithFacebook(userId, facebookToken);
                        loginStream.Subscribe(
                        next =>
                        {
                            obs.OnNext(next);
                            obs.OnCompleted();
                        },
                        exc =>
                        {
                            obs.OnError(exc);
                        });
                    }

                    return Disposable.Empty;
                });
        }

        /// <summary>
        /// Pings the cloud after Init and parses its utc field into a UTC DateTime; onGetTime
        /// receives either that time with success true or the error.
        /// </summary>
        public void GetServerTime(Action<IGetTimeResult> onGetTime)
        {
            Init().Subscribe(x =>
            {
                Cloud.Ping()
                .Done(
                    result =>
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log("Success: " + result.ToString());
                        }

                        var serverTimeString = result["utc"].AsString();
                        // DateTime.Parse turns a string carrying Z or an offset into local time,
                        // and ToUniversalTime converts it back, so the result is in UTC.
                        var serverTime = DateTime.Parse(serverTimeString).ToUniversalTime();

                        var getTimeResult = new CotcGetTimeResult(serverTime, true);

                        if (onGetTime != null)
                        {
                            onGetTime.Invoke(getTimeResult);
                        }

                        if (Debug.isDebugBuild)
                        {
                            Debug.Log($"serverTime: {serverTimeString}");
                            Debug.Log($"serverDateTime: {serverTime.ToString()}");
                        }

                    },
                    error =>
                    {
                        var getTimeResult = new CotcGetTimeResult(false, error);
                        if (onGetTime != null)
                        {
                            onGetTime.Invoke(getTimeResult);
                        }

                        Debug.LogError("Error: " + error.ToString());
                    }
                );
            });
        }

        /// <summary>
        /// Reads the current gamer's profile, downloads the image at its avatar URL and emits the
        /// texture. A profile or download failure is passed on as an error, and WWW errors also log
        /// their status code and message.
        /// </summary>
        private IObservable<Texture2D> FetchProfilePictureFromCotcServer()
        {
            return Observable.Create<Texture2D>(
                obs =>
                {
                    currentGamer.Profile.Get()
                        .Done(
                            res =>
                            {
                                ObservableWWW.GetWWW((string)res["avatar"])
                                .Subscribe(
                                    res2 =>
                                    {
                                        Debug.Log("Downloaded COTC avatar successfully");
                                        obs.OnNext(res2.texture);
                                        obs.OnCompleted();
                                    },
                                    ex =>
                                    {
                                        if (ex is WWWErrorException)
                                        {
                                            Debug.LogError("Texture Link Not Found : " + (string)res["avatar"] + "\n" + ((WWWErrorException)ex).StatusCode + "\n" + ((WWWErrorException)ex).RawErrorMessage);
                                        }
                                        obs.OnError(ex);
                                    }
                                );
                            },
                            ex =>
                            {
                                Debug.LogError("Cannot get gamer profile!");
                                obs.OnError(ex);
                            }
                        );

                    return Disposable.Empty;
                }
            );
        }
    }
}
