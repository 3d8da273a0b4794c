/*
 * Debug button whose click handler loads the level-choice scene through the loading screen.
 */
using UnityEngine;
using Zenject;

public class ButtonDebugLevelSelect : MonoBehaviour
{
    [Inject] private ZenjectSceneLoader _sceneLoader;

    public void OnClicked()
    {
        SceneLoaderWrapper.LoadLoadingScreen(SceneLoaderWrapper.SCENE_ID_CHOOSE_LEVEL, _sceneLoader);
    }
}
