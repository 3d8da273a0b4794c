using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Runs in the loading scene: makes it the active scene, so SceneLoaderWrapper unloads the scene
/// below it one second after it loaded, then loads the scene LoadingScreenData names, with the
/// level and boosters for a match-three scene.
/// </summary>
public class AsyncSceneLoader : MonoBehaviour
{
    [Inject]
    private SceneLoaderWrapper.LoadingScreenData loadingScreenData;
    [Inject]
    private ZenjectSceneLoader sceneLoader;
    [Inject]
    private Fentaza.Dreamscapes.BookKeepingLoadData bookKeepingLoadData;
    [Inject]
    private LoadingViewController loadingViewController;

    /// <summary>
    /// Longer than the wrapper's one-second wait, so the previous scene is gone before the target loads.
    /// </summary>
    private const float MINIMUM_DISPLAY_SECONDS = 1.5f;

    private void Start()
    {
        SceneManager.SetActiveScene(gameObject.scene);
        StartCoroutine(LoadTargetScene());
    }

    private IEnumerator LoadTargetScene()
    {
        yield return new WaitForSeconds(MINIMUM_DISPLAY_SECONDS);

        if (loadingScreenData.levelData != null)
        {
            SceneLoaderWrapper.LoadGameplay(sceneLoader, loadingScreenData.levelData, loadingScreenData.boosterData, loadingScreenData.sceneName);
        }
        else if (loadingScreenData.levelTextData != null)
        {
            SceneLoaderWrapper.LoadGameplay(sceneLoader, loadingScreenData.levelTextData, loadingScreenData.boosterData);
        }
        else if (loadingScreenData.sceneName == SOLLERIOConstants.Scenes.Productions.ENVIRONMENT)
        {
            // Times the environment's load (EnvironmentController logs it when the scene starts).
            SceneLoaderWrapper.LoadEnvironment(sceneLoader, bookKeepingLoadData.lastGameState, loadingViewController);
        }
        else
        {
            SceneLoaderWrapper.LoadScene(loadingScreenData.sceneName, sceneLoader);
        }
    }
}
