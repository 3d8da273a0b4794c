/*
 * Turns Unity's application pause, focus and quit callbacks into the injected Zenject signals.
 * Initialize builds a listener GameObject that survives scene loads and gives it three closures,
 * each firing one signal. Dispose destroys that object, which ends the forwarding. Zenject injects
 * the fields before Initialize runs, so the closures fire signals that are already set.
 */
using System;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Passes the application's pause, focus and quit messages on as the global signals, from an
    /// object that lives across scene loads.
    /// </summary>
    public class GameIniator : IInitializable, IDisposable
    {
        [Inject]
        private OnApplicationPauseSignal onApplicationPauseSignal = null;

        [Inject]
        private OnApplicationFocusSignal onApplicationFocusSignal = null;

        [Inject]
        private OnApplicationQuitSignal onApplicationQuitSignal = null;

        private GameObject listenerObject;

        public void Initialize()
        {
            listenerObject = new GameObject("ApplicationEventListener");
            // Without this, the next scene load would destroy the listener and the callbacks would
            // stop arriving.
            UnityEngine.Object.DontDestroyOnLoad(listenerObject);
            var listener = listenerObject.AddComponent<ApplicationEventListener>();
            listener.onPause = paused => onApplicationPauseSignal.Fire(paused);
            listener.onFocus = focused => onApplicationFocusSignal.Fire(focused);
            listener.onQuit = () => onApplicationQuitSignal.Fire();
        }

        public void Dispose()
        {
            // listenerObject is null when Dispose runs without Initialize, and this Unity null
            // check also skips an object that is already destroyed.
            if (listenerObject != null)
                UnityEngine.Object.Destroy(listenerObject);
        }

        private class ApplicationEventListener : MonoBehaviour
        {
            public Action<bool> onPause;
            public Action<bool> onFocus;
            public Action onQuit;

            void OnApplicationPause(bool pauseStatus)
            {
                // Unity calls these message methods by name; the null checks cover a call that
                // arrives before the delegates are assigned.
                if (onPause != null) onPause(pauseStatus);
            }

            void OnApplicationFocus(bool hasFocus)
            {
                if (onFocus != null) onFocus(hasFocus);
            }

            void OnApplicationQuit()
            {
                if (onQuit != null) onQuit();
            }
        }
    }
}
