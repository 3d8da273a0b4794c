/*
 * Loads DecorationModel assets by file name from the "decorationdata" asset bundle, caching
 * results and merging concurrent requests for the same file. GetDecorationByFileNameAsync starts
 * LoadDecorationFileCoroutine, and the model reaches the caller only through the callback. On a
 * cache hit the callback runs at once. On a miss, the first request registers a callback list,
 * runs the bundle load and then calls every queued callback with the result, even a null one.
 * Requests for a file that is already loading just join its list.
 */
namespace Fentaza.Dreamscapes.Environment
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using AssetBundles;
    using UniRx;
    using UnityEngine;
    using Zenject;

    public class DecorationGateway : MonoBehaviour, IDecorationGateway
    {
        /// <summary>
        /// File name to the callbacks waiting on it; an entry exists only while that file's load is
        /// in flight.
        /// </summary>
        private OrderedDictionary ModelRequesterDictionary = new OrderedDictionary();
        /// <summary>
        /// Loaded models by file name; only non-null results are stored, so a failed load is tried
        /// again by the next request.
        /// </summary>
        private OrderedDictionary decorationDictionary = new OrderedDictionary();

        public void GetDecorationByFileNameAsync(string fileName, Action<DecorationModel> callback) 
        {
            // Subscribing starts the coroutine; the observable carries no model, only completion.
            Observable.FromCoroutine<Unit>((observer, cancellationToken) => LoadDecorationFileCoroutine(fileName, observer, callback))           
            .Subscribe();
        }

        public DecorationModel GetDecorationByFileName(string fileName)
        {
            return null;
        }
        private IEnumerator LoadDecorationFileCoroutine(string fileName, IObserver<Unit> observer, Action<DecorationModel> callback)
        {
            // OrderedDictionary's indexer returns null for an absent key, so a miss needs no
            // separate Contains check.
            var model = (DecorationModel)this.decorationDictionary[fileName];
            if (model == null)
            {
                // A load for this name is already running: the callback joins its list and
                // receives that load's result instead of starting a second load.
                if (ModelRequesterDictionary.Contains(fileName))
                {
                    ((List<Action<DecorationModel>>)(ModelRequesterDictionary[fileName])).Add(callback);
                    // This request's observable completes at once; the queued callback is called
                    // later by the coroutine doing the load.
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    List<Action<DecorationModel>> initialCallbackList = new List<Action<DecorationModel>>();
                    initialCallbackList.Add(callback);

                    ModelRequesterDictionary.Add(fileName, initialCallbackList);

                    // The load runs as its own coroutine and reports through this closure; this
                    // coroutine waits until that load has finished, even if it gave no model, so the
                    // waiting callbacks are always called.
                    yield return StartCoroutine(LoadAssetFromBundleAsync(fileName, (obj) =>
                    {
                        model = obj;
                    }));

                    if (model != null)
                    {
                        decorationDictionary.Add(fileName, model);
                    }
                    // Callbacks appended by other requests during the load are in this same list,
                    // so all of them get the model.
                    var callbackList = (List<Action<DecorationModel>>)ModelRequesterDictionary[fileName];

                    for (int i = 0; i < callbackList.Count; i++)
                    {
                        callbackList[i](model);
                    }
                    // The entry is removed only after the callbacks run, so a later request either
                    // hits the cache or, after a failed load, starts a new one.
                    ModelRequesterDictionary.Remove(fileName);

                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }   
            }
            else
            {
                // Cache hit: the callback runs synchronously during Subscribe.
                if (callback != null)
                {
                    callback(model);
                }
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }
        }

        /// <summary>
        /// When no load operation can be created it exits without calling onComplete, so the
        /// caller's model stays null.
        /// </summary>
        private IEnumerator LoadAssetFromBundleAsync(string assetName, Action<DecorationModel> onComplete)
        {
            AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("decorationdata", assetName, typeof(DecorationModel));
            if (request == null)
                yield break;
            yield return StartCoroutine(request);

            // Get the asset.
            DecorationModel model = request.GetAsset<DecorationModel>();
            if (onComplete != null)
            {
                onComplete(model);
                if (model == null)
                {
                    // Logged after onComplete has run, and only when a callback was given.
                    Debug.LogError("There is no decoration with id = " + assetName);
                }
            }
        }
    }   
}
