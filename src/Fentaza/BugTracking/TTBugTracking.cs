/*
 * Starts Bugsnag when this component wakes. It creates a child GameObject kept across scene loads,
 * creates the Bugsnag instance on it with apiKey, and limits notifications to errors.
 */
using System;
using UnityEngine;

namespace Fentaza.BugTracking {
    public class TTBugTracking : MonoBehaviour
    {
        public string apiKey = String.Empty;
        
        private void Awake()
        {
            Debug.Log ("TTBugTracking: Instantiating bug tracking");

            GameObject instanceObj = new GameObject ("Bugsnag GO");
            DontDestroyOnLoad (instanceObj);
            instanceObj.transform.SetParent (this.transform);
            Bugsnag.createBugsnagInstance (instanceObj, apiKey);
            Bugsnag.NotifyLevel = Bugsnag.LogSeverity.Error;
        }
    }
}
