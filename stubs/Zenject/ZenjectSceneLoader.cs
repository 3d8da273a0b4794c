// Stand-in for Zenject 5's ZenjectSceneLoader: loads a scene and hands extra bindings to that scene's SceneContext before its installers.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public class ZenjectSceneLoader
    {
        public void LoadScene(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null)
        {
            Prepare(sceneName, extraBindings);
            SceneManager.LoadScene(sceneName, loadMode);
        }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null)
        {
            Prepare(sceneName, extraBindings);
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }

        static void Prepare(string sceneName, Action<DiContainer> extraBindings)
        {
            // Keyed by scene name here; Zenject instead hands these bindings to whichever
            // SceneContext starts next.
            if (extraBindings != null) SceneContext.ExtraBindings[sceneName] = extraBindings;
            else SceneContext.ExtraBindings.Remove(sceneName);
        }
    }
}
