/*
 * Starts loading the scene named SceneToLoad asynchronously in Start. The coroutine yields one
 * frame at a time until the load is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StartupLoader : MonoBehaviour
{
    public string SceneToLoad;

    void Start()
    {
        StartCoroutine(AsyncLoad());
    }

    IEnumerator AsyncLoad()
    {
        // LoadSceneAsync without a mode loads in single mode, replacing the scenes that are
        // currently loaded.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneToLoad);
        while (!asyncLoad.isDone)
        {

            yield return null;
        }

    }
}
