/*
 * Stores and reads player data for the signed-in CotcSdk gamer in its "private" key-value domain
 * and wraps each outcome in a CotcCloudSaveResult. A login event, subscribed in Initialize and
 * released in Dispose, sets the gamer that every request uses. Save and Load wrap each request in
 * a cold UniRx observable, so nothing is sent until subscription. The callback methods, the
 * conflict check and the migration steps are built on top of Save and Load. Save and Load report
 * service failures as results with IsSuccess false rather than as observable errors.
 */
using System;
using CotcSdk;
using Fentaza.Auth.Cotc;
using Fentaza.Dreamscapes;
using Newtonsoft.Json;
using UniRx;

using UnityEngine;
using Zenject;

namespace Fentaza.CloudSave.Cotc
{
    /// <summary>
    /// Cotc cloud save: the key-value store of the signed-in gamer, set up on every login.
    /// </summary>
    public class CotcCloudSave : ICloudSaveService, IInitializable, IDisposable
    {
        #region CONST
        /// <summary>
        /// Every read and write in this class goes to this domain of the gamer's virtual file
        /// system.
        /// </summary>
        private const string CLOUD_SAVE_DOMAIN = "private";

        /// <summary>
        /// The value the login batch stores under the player data key for a new gamer.
        /// </summary>
        private const string EMPTY_VALUE = "Empty value";
        /// <summary>
        /// SaveLoginVersionData writes the app version under this key, and
        /// IsAccountNeedingDataMigration reads it back.
        /// </summary>
        private const string LOGIN_VERSION_KEY = "LoginVersion";
        #endregion

        /// <summary>
        /// Injected by Zenject; CheckDataConflict and MigrateCloudData read the local player data
        /// through it.
        /// </summary>
        [Inject]
        private PlayerDataManager playerDataManager = null;

        #region PRIVATES
        /// <summary>
        /// Set by Init on each login; Save and Load dereference it when subscribed, so they need a
        /// prior login.
        /// </summary>
        private Gamer player;
        /// <summary>
        /// Passed as DataVersion into each result Save and Load build; nothing in this class
        /// assigns it, so those results carry its default 0.
        /// </summary>
        private int version;
        #endregion

        public CotcCloudSave()
        { 
            // Stays false until the first login; the string overloads of SaveToCloud and
            // LoadFromCloud test it.
            Initialized = false;
        }

        public bool Initialized { get; private set; }

        public void Initialize()
        {
            // Logins raised before this subscription runs do not reach Init.
            CotcService.OnLoggedIn += CotcService_OnLoggedIn;
        }

        public void Dispose()
        {
            CotcService.OnLoggedIn -= CotcService_OnLoggedIn;
        }

        /// <summary>
        /// isResumeSession is ignored: a fresh login and a resumed session both replace the gamer.
        /// </summary>
        private void CotcService_OnLoggedIn(Gamer gamer, bool isResumeSession)
        {
            Init(gamer);
        }

        public void Init(Gamer gamer)
        {
            player = gamer;
            Initialized = true;
        }


        /// <summary>
        /// Stores the string as given, unlike Save&lt;T&gt;, which serializes to JSON first. A null
        /// or empty key ends the stream with OnError; a service failure instead emits one result
        /// with ErrorType ServiceError and then completes.
        /// </summary>
        public IObservable<ICloudSaveResult<string>> Save(string key, string value)
        {
            return Observable.Create<ICloudSaveResult<string>>(obs =>
            {
                Bundle b = new Bundle(value);
                Debug.Log("value json = " + value);

                if (string.IsNullOrEmpty(key))
                {
                    obs.OnError(new Exception("key cannot be empty"));
                    return Disposable.Empty;
                }

                player.GamerVfs.Domain(CLOUD_SAVE_DOMAIN).SetValue(key, b)
                      .Done(done =>
                {
                    // done.Successful is passed through, so a call that reaches this branch can
                    // still yield IsSuccess false.
                    obs.OnNext(new CotcCloudSaveResult<string>(version, done.Successful, key, value, string.Empty, CloudSaveErrorType.None));
                    obs.OnCompleted();
                },
                      exception =>
                {
                    obs.OnNext(new CotcCloudSaveResult<string>(version, false, key, value, exception.Message, CloudSaveErrorType.ServiceError));
                    obs.OnCompleted();
                });
                // Disposable.Empty means unsubscribing does not cancel a request already sent.
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Serializes value with Json.NET before storing, so Save&lt;T&gt;("k", 3) stores the text
        /// 3 while the result still carries the original value 3.
        /// </summary>
        public IObservable<ICloudSaveResult<T>> Save<T>(string key, T value)
        {
            return Observable.Create<ICloudSaveResult<T>>(obs =>
            {
                string valueInJsonForm = JsonConvert.SerializeObject(value);
                Debug.Log("value json = " + valueInJsonForm);

                Bundle b = new Bundle(valueInJsonForm);

                if (string.IsNullOrEmpty(key))
                {
                    obs.OnError(new Exception("key cannot be empty"));
                    return Disposable.Empty;
                }

                player.GamerVfs.Domain(CLOUD_SAVE_DOMAIN).SetValue(key, b)
                      .Done(done =>
                {
                    obs.OnNext(new CotcCloudSaveResult<T>(version, done.Successful, key, value, string.Empty, CloudSaveErrorType.None));
                    obs.OnCompleted();
                },
                      exception =>
                {
                    obs.OnNext(new CotcCloudSaveResult<T>(version, false, key, value, exception.Message, CloudSaveErrorType.ServiceError));
                    obs.OnCompleted();
                });
                return Disposable.Empty;
            });
        }


        /// <summary>
        /// No Initialized or empty-key check here, so player must already be set by a login before
        /// subscribing. The answer's "result" object is indexed by key, and that bundle is turned
        /// back into JSON text and parsed as T with Json.NET.
        /// </summary>
        public IObservable<ICloudSaveResult<T>> Load<T>(string key)
        {
            return Observable.Create<ICloudSaveResult<T>>(obs =>
            {

                player.GamerVfs.Domain(CLOUD_SAVE_DOMAIN).GetValue(key)
                      .Done(userRes =>
                {
                    Bundle resultBundle = userRes["result"][key];
                    Debug.Log("result = " + resultBundle);
                    T value = JsonConvert.DeserializeObject<T>(resultBundle.ToJson());
                    obs.OnNext(new CotcCloudSaveResult<T>(version, true, key, value, string.Empty, CloudSaveErrorType.None));
                    obs.OnCompleted();
                },
                          exception =>
                {
                    // The error is cast to CotcException so its ErrorCode and ErrorInformation go
                    // into the message; Value is default(T), for example null for string.
                    CotcException cotcException = (CotcException)exception;
                    obs.OnNext(new CotcCloudSaveResult<T>(version, false, key, default(T), 
                                                          $"Could not get user data due to error: {cotcException.ErrorCode} ({cotcException.ErrorInformation})", CloudSaveErrorType.ServiceError));
                    obs.OnCompleted();

                });

                return Disposable.Empty;
            });
        }

        /// <summary>
        /// The subscription is not kept, and a null callback just drops the result.
        /// </summary>
        public void SaveToCloud<T>(string key, T value, Action<ICloudSaveResult<T>> resultCallback)
        {
            Save<T>(key, value).Subscribe((obj) =>
            {
                if (resultCallback != null)
                    resultCallback(obj);
            });
        }


        public void LoadFromCloud<T>(string key, Action<ICloudSaveResult<T>> resultCallback)
        {
            Load<T>(key).Subscribe((obj) =>
            {
                if (resultCallback != null)
                    resultCallback(obj);
            });
        }

        /// <summary>
        /// Before any login the store answers with a service error.
        /// </summary>
        public void SaveToCloud(string key, string value, Action<ICloudSaveResult<string>> resultCallback)
        {
            // player is still null here, so NotLoggedIn is answered at once without a request.
            if (!Initialized)
            {
                resultCallback.SafeInvokeCallback(NotLoggedIn(key));
                return;
            }
            Save(key, value).Subscribe(resultCallback);
        }

        public void LoadFromCloud(string key, Action<ICloudSaveResult<string>> resultCallback)
        {
            if (!Initialized)
            {
                resultCallback.SafeInvokeCallback(NotLoggedIn(key));
                return;
            }
            // Goes through the generic path, so the stored text is parsed as JSON into a string.
            LoadFromCloud<string>(key, resultCallback);
        }

        /// <summary>
        /// Compares the cloud player data with the local one: a save from a newer app version is
        /// InvalidVersion, last update times more than a minute apart are DataConflict.
        /// </summary>
        public void CheckDataConflict(Action<CloudSaveErrorType> onCheckComplete)
        {
            // Uses the string overload, so before any login this check ends with ServiceError.
            LoadFromCloud(CloudSaveService.CLOUD_SAVE_KEY, result =>
            {
                if (!result.IsSuccess)
                {
                    onCheckComplete(CloudSaveErrorType.ServiceError);
                    return;
                }
                // Both a missing value and the placeholder written for a new gamer count as
                // CloudSaveEmpty.
                if (string.IsNullOrEmpty(result.Value) || result.Value == EMPTY_VALUE)
                {
                    onCheckComplete(CloudSaveErrorType.CloudSaveEmpty);
                    return;
                }

                PlayerData localData = playerDataManager.LoadLocalPlayerDataObject();
                PlayerData cloudData = playerDataManager.LoadPlayerDataFromJSON(result.Value);
                // The version test runs first, so a save from a newer app version reports
                // InvalidVersion even if its update times would also conflict.
                if (PlayerDataUtility.PlayerData_CompareAppVersion(cloudData, localData) == ResultCompare.NEWER)
                    onCheckComplete(CloudSaveErrorType.InvalidVersion);
                else if (PlayerDataUtility.PlayerData_IsConflict(localData, cloudData))
                    onCheckComplete(CloudSaveErrorType.DataConflict);
                else
                    onCheckComplete(CloudSaveErrorType.None);
            });
        }

        /// <summary>
        /// Writes the local player data over the cloud one, then records the login version.
        /// </summary>
        public IObservable<Unit> MigrateCloudData()
        {
            // Defer reads the local JSON only when subscribed, not when the observable is built.
            // SelectMany writes the login version after the first save emits, whatever its
            // IsSuccess.
            return Observable.Defer(() => Save(CloudSaveService.CLOUD_SAVE_KEY, playerDataManager.LoadLocalPlayerDataJSON()))
                .SelectMany(_ => SaveLoginVersionData());
        }

        /// <summary>
        /// True while no app version has logged in to the account yet.
        /// </summary>
        public IObservable<bool> IsAccountNeedingDataMigration()
        {
            // A failed load also yields true, the same as an empty value.
            return Load<string>(LOGIN_VERSION_KEY)
                .Select(result => !result.IsSuccess || string.IsNullOrEmpty(result.Value));
        }

        public IObservable<Unit> SaveLoginVersionData()
        {
            // Application.version is saved as plain text through the string Save; mapping to Unit
            // drops the result, IsSuccess included.
            return Save(LOGIN_VERSION_KEY, Application.version)
                .Select(_ => Unit.Default);
        }

        private static ICloudSaveResult<string> NotLoggedIn(string key)
        {
            // DataVersion 0 and a null value, since nothing was read or written.
            return new CotcCloudSaveResult<string>(0, false, key, null, "Player Not Logged In", CloudSaveErrorType.ServiceError);
        }

        private IObservable<Texture2D> FetchProfilePictureFromCotcServer()
        {
            // Two chained requests: the gamer profile, then a download of the URL in its avatar
            // field. Either failure is logged and ends the stream with OnError.
            return Observable.Create<Texture2D>(obs =>
            {
                player.Profile.Get().Done((res) =>
                {
                    ObservableWWW.GetWWW(res["avatar"]).Subscribe((res2) =>
                    {
                        Debug.Log("Downloaded COTC avatar successfully");
                        obs.OnNext(res2.texture);
                        obs.OnCompleted();
                    }, ex =>
                    {
                        if (ex is WWWErrorException)
                        {
                            Debug.LogError("Texture Link Not Found : " + res["avatar"] + "\n" + ((WWWErrorException)ex).StatusCode + "\n" + ((WWWErrorException)ex).RawErrorMessage);
                        }
                        obs.OnError(ex);
                    });
                }, (ex) =>
                {
                    Debug.LogError("Cannot get gamer profile!");
                    obs.OnError(ex);
                });

                return Disposable.Empty;
            });
        } 

        private IObservable<Unit> FetchCotcFriends()
        {
            return Observable.Create<Unit>(obs 
                                           => {
                return Disposable.Empty;            
            });
        }

        private IObservable<Unit> FetchFriendsLastClearedLevels()
        {
            return Observable.Create<Unit>(obs =>
            {
                
                return Disposable.Empty;
            });
        }
    }


    /// <summary>
    /// Properties are set once in the constructor and have private setters. ToString lists every
    /// property except ErrorType.
    /// </summary>
    public class CotcCloudSaveResult<T>
        : ICloudSaveResult<T>
    {
        public CotcCloudSaveResult(int dataVersion, bool isSuccess, string key, T value, string errorMessage, CloudSaveErrorType errorType = CloudSaveErrorType.None)
        {
            DataVersion = dataVersion;
            IsSuccess = isSuccess;
            Key = key;
            Value = value;
            ErrorMessage = errorMessage;
            ErrorType = errorType;
        }

        public int DataVersion { get; private set; }
        public bool IsSuccess { get; private set; }
        public string Key { get; private set; }
        public T Value { get; private set; }
        public string ErrorMessage { get; private set; }
        public CloudSaveErrorType ErrorType { get; private set; }

        public override string ToString()
        {
            return string.Format("[CotcCloudSaveUploadResult: DataVersion={0}, IsSuccess={1}, Key={2}, Value={3}, ErrorMessage={4}]", DataVersion, IsSuccess, Key, Value, ErrorMessage);
        }
    }


}
