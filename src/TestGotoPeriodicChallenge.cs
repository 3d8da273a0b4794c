/*
 * Loads the periodic challenge menu scene behind the loading screen, using the injected Zenject
 * scene loader.
 */
using UnityEngine;
using Zenject;

public class TestGotoPeriodicChallenge : MonoBehaviour
{
    [Inject]
    ZenjectSceneLoader sceneloader;

	public void LoadScenePeriodicChallenge()
    {
        SceneLoaderWrapper.LoadLoadingScreenToScene("06-Periodic-Challenge-Menu", sceneloader);
    }
}
