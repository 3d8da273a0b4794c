/*
 * Wraps the Facebook Unity SDK's initialisation, login and friends Graph query as observables and
 * promises. Each public entry point first initialises the SDK if needed, then either reuses the
 * current access token or asks for the read permissions in the shared list. LoginFacebook reports
 * the token, or nulls on any failure, to both the static OnLoggedInE event and the caller's
 * callback. The friends fetch follows the Graph API's paging links and resolves a CotC promise
 * with every friend gathered.
 */
using System;
using System.Collections.Generic;
using CotcSdk;
using Facebook.Unity;
using UniRx;
using UnityEngine;

namespace Fentaza.Facebook
{
    public static class FacebookService
    {
        public delegate void OnFacebookLoggedInHandler(string userId, string accessToken);

        /// <summary>
        /// Raised on every LoginFacebook outcome, with both arguments null on failure.
        /// </summary>
        public static event OnFacebookLoggedInHandler OnLoggedInE;

        /// <summary>
        /// Read permissions requested only when no Facebook session exists; an existing session is
        /// reused without checking them.
        /// </summary>
        private static List<string> permissions = new List<string>() { "public_profile", "email", "user_friends"};
        
        public static bool IsLoggedIn
        {
            get
            {
                return FB.IsLoggedIn;
            }
        }

        /// <summary>
        /// The callback receives the current access token, or null after an initialisation, login
        /// or cancellation error, which is logged first.
        /// </summary>
        public static void LoginFacebook(System.Action<AccessToken> onLoggedIn)
        {
            var loadSceneObs = InitStream()
                .SelectMany(_ => LoginFacebookStream(permissions));

            loadSceneObs.Subscribe(accessToken =>
            {
                if (OnLoggedInE != null)
                {
                    OnLoggedInE(accessToken.UserId, accessToken.TokenString);
                }

                if (onLoggedIn != null)
                {
                    onLoggedIn(accessToken);
                }
            },
            err =>
            {
                Debug.LogException(err);

                if (OnLoggedInE != null)
                {
                    OnLoggedInE(null, null);
                }

                if (onLoggedIn != null)
                {
                    onLoggedIn(null);
                }
            });
        }

        public static void Logout()
        {
            FB.LogOut();
        }

        /// <summary>
        /// Emits true once the SDK is initialised; FB.Init is called only while FB.IsInitialized is
        /// false.
        /// </summary>
        private static IObservable<bool> InitStream()
        {
            return Observable.Create<bool>(
                obs =>
                {
                    if (FB.IsInitialized)
                    {
                        obs.OnNext(true);
                        obs.OnCompleted();
                    }
                    else
                    {
                        FB.Init(() =>
                        {
                            obs.OnNext(true);
                            obs.OnCompleted();
                        });
                    }

                    return Disposable.Empty;
                }
            );
        }

        /// <summary>
        /// Reuses the live token when already logged in; otherwise it opens the login with the
        /// given permissions. A result with no error but no session counts as a cancellation.
        /// </summary>
        private static IObservable<AccessToken> LoginFacebookStream(List<string> permissions)
        {
            return Observable.Create<AccessToken>(
                obs =>
                {
                    if (FB.IsLoggedIn)
                    {
                        obs.OnNext(AccessToken.CurrentAccessToken);
                        obs.OnCompleted();
                    }
                    else
                    {
                        FB.LogInWithReadPermissions(permissions, result =>
                        {
                            if (result.Error != null)
                            {
                                Debug.LogError("FB Error: " + result.Error);
                                obs.OnError(new System.Exception("Facebook/" + result.Error));
                            }
                            else
                            {
                                if (!FB.IsLoggedIn)
                                {
                                    Debug.LogError("Login canceled");
                                    obs.OnError(new System.Exception("Login canceled"));
                                }
                                else
                                {
                                    obs.OnNext(AccessToken.CurrentAccessToken);
                                    obs.OnCompleted();
                                }
                            }
                        });
                    }

                    return Disposable.Empty;
                }
            );
        }

        /// <summary>
        /// Resolves with the friends from every page and fills avatarUrls with each friend's
        /// picture URL keyed by id; the caller owns that dictionary and sees it changed.
        /// </summary>
        public static Promise<List<SocialNetworkFriend>> FetchFacebookFriendsWithPagination(Dictionary<string, string> avatarUrls)
        {
            Promise<List<SocialNetworkFriend>> task = new Promise<List<SocialNetworkFriend>>();
            var loadSceneObs = InitStream()
                .SelectMany(_ => LoginFacebookStream(permissions));

            loadSceneObs.Subscribe(
                res =>
                {
                    FB.API("/me/friends?fields=picture.width(80).height(80),name,id", global::Facebook.Unity.HttpMethod.GET, result =>
                    {
                        FetchFacebookFriendsWithPagination(task, result, new List<SocialNetworkFriend>(), avatarUrls);
                    });
                },
                ex =>
                {
                    // A login failure is logged and rejects the returned promise.
                    Debug.LogException(ex);
                    task.PostResult(ErrorCode.SocialNetworkError, "Facebook/ Login: " + ex.Message);
                }
            );
            return task;
        }

        /// <summary>
        /// Adds one page's friends to addDataTo, then calls itself on paging.next with the same
        /// list and promise. An empty page or a missing next link resolves the promise with
        /// everything gathered; a request error or a parse exception rejects it. An id seen twice
        /// overwrites its avatar entry but adds a second list element.
        /// </summary>
        private static void FetchFacebookFriendsWithPagination(Promise<List<SocialNetworkFriend>> task, IGraphResult result, List<SocialNetworkFriend> addDataTo, Dictionary<string, string> avatarUrls)
        {
            if (result.Error != null)
            {
                Common.LogWarning("Error in facebook request: " + result.Error.ToString());
                task.PostResult(ErrorCode.SocialNetworkError, "Facebook/ Network #1");
            }
            else
            {
                try
                {
                    Common.Log("FB response: " + result.RawResult);

                    Bundle b = Bundle.FromJson(result.RawResult);

                    var list = b["data"].AsArray();
                    foreach (var elem in list)
                    {
                        addDataTo.Add(new SocialNetworkFriend(elem["id"], elem["first_name"], elem["last_name"], elem["name"]));
                        avatarUrls[elem["id"]] = elem["picture"]["data"]["url"];
                    }
                    var nextUrl = (string)b["paging"]["next"];

                    // Stopping on an empty page ends the walk even if a next link is still
                    // present.
                    if (list.Count == 0 || nextUrl == null)
                    {
                        task.PostResult(addDataTo);
                        return;
                    }

                    FB.API(nextUrl, global::Facebook.Unity.HttpMethod.GET, resres =>
                    {
                        FetchFacebookFriendsWithPagination(task, resres, addDataTo, avatarUrls);
                    });
                }
                catch (System.Exception ex)
                {
                    Common.LogError("Error decoding FB data: " + ex.ToString());
                    task.PostResult(ErrorCode.SocialNetworkError, "Decoding facebook data: " + ex.Message);
                }
            }
        }
    }
}
