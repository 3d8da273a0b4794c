/*
 * Shows a canvas with status text while save or load operations run, and hides it some seconds
 * after all of them finish. Progress and finish signals are injected and listened to only while
 * the component is enabled. Together they keep two key lists, one for loads and one for saves: a
 * progress signal shows the canvas and records its key, and a finish signal removes it. When both
 * lists are empty, the text reports the last finish and a coroutine hides the canvas after
 * timeToDisable seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Canvas Save Indicator.
    /// </summary>
    public class CanvasSaveIndicator : MonoBehaviour 
    {
		[Inject]
		GlobalSignal.SaveLoadProgressSignal saveLoadProgressSignal;
        [Inject]
        GlobalSignal.SaveLoadFinishSignal saveLoadFinishSignal;

        Coroutine coroutineDisabler;

        /// <summary>
        /// Keys started and not yet finished; a key is stored once, so repeated progress signals
        /// for it are cleared by a single finish.
        /// </summary>
        List<string> keySave;
        List<string> keyLoad;

        private Canvas _canvas;
        public Text textIndicator;
        public float timeToDisable = 3f;

        void Awake()
        {
            _canvas = GetComponent<Canvas>();
            keySave = new List<string>();
            keyLoad = new List<string>();
        }

        /// <summary>
        /// Listening starts here and stops in OnDisable, so signals sent while the object is
        /// disabled are not tracked.
        /// </summary>
        void OnEnable()
        {
            saveLoadProgressSignal.Listen(HandleSaveLoadProgress);
            saveLoadFinishSignal.Listen(HandleSaveLoadFinish);
        }

        void OnDisable()
        {
            saveLoadProgressSignal.Unlisten(HandleSaveLoadProgress);
            saveLoadFinishSignal.Unlisten(HandleSaveLoadFinish);
        }

        void HandleSaveLoadProgress(string key, AnalyticsConst.SaveLoadType saveLoadType)
        {
            _canvas.enabled = true;

            // Any type other than LOAD is counted as a save.
            if (saveLoadType == AnalyticsConst.SaveLoadType.LOAD)
            {
                if (!keyLoad.Contains(key))
                {
                    keyLoad.Add(key);
                }
            }
            else
            {
                if (!keySave.Contains(key))
                {
                    keySave.Add(key);
                }
            }

            UpdateText(saveLoadType.ToString()+" "+key);
        }

        void HandleSaveLoadFinish(string key, AnalyticsConst.SaveLoadType saveLoadType)
        {
            if (saveLoadType == AnalyticsConst.SaveLoadType.LOAD)
            {
                if (keyLoad.Contains(key))
                {
                    keyLoad.Remove(key);
                }
            }
            else
            {
                if (keySave.Contains(key))
                {
                    keySave.Remove(key);
                }
            }

            // Example: saves A and B start; finishing A leaves B, so the canvas stays up until B's
            // finish arrives.
            if (keyLoad.Count <= 0 && keySave.Count <= 0)
            {
                UpdateText("FINISH " + saveLoadType.ToString() + " " + key);
                StartDisableCanvas();
            }
        }

        void UpdateText(string str)
        {
            // The text field is optional; without it only the canvas toggles.
            if (textIndicator == null)
            {
                return;
            }

            textIndicator.text = str;
        }

        void StartDisableCanvas()
        {
            // Stopping the earlier countdown means only one runs and the delay restarts from the
            // latest finish.
            if (coroutineDisabler != null)
            {
                StopCoroutine(coroutineDisabler);
                coroutineDisabler = null;
            }

            coroutineDisabler = StartCoroutine(Coroutine_DisableCanvas());
        }

        IEnumerator Coroutine_DisableCanvas()
        {
            float timer = 0f;
            // timer is the fraction of timeToDisable elapsed; with 3 seconds at 60 fps each frame
            // adds about 0.0056, ending after about 180 frames.
            while (timer < 1f)
            {
                timer += Time.deltaTime / timeToDisable;
                yield return null;
            }
            UpdateText(string.Empty);
            _canvas.enabled = false;
        }
    }
}
