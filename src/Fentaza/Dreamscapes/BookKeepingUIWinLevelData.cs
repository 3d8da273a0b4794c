/*
 * Holds reactive UI state for gown win-level progress. Initialize seeds the progress from the
 * player's gown win level count, passed through an int cast. It also subscribes to active scene
 * changes, which reload the progress from the same count, so observers see the stored value again
 * after every scene switch. Dispose removes the handler from the static scene event.
 */
using UniRx;
using UnityEngine.SceneManagement;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class BookKeepingUIWinLevelData : IInitializable, System.IDisposable
    {
        [Inject] private PlayerStateData playerStateData;
        
        public FloatReactiveProperty playerWinLevelProgress;
        public bool isNewGownEvent;
        public ReactiveProperty<EnumGownResult> currentGownResult;
        
        public void Initialize()
        {
            playerWinLevelProgress = new FloatReactiveProperty((int) playerStateData.playerGownWinLevelCount.Value);
            isNewGownEvent = false;
            currentGownResult = new ReactiveProperty<EnumGownResult>(EnumGownResult.START);
            SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        }

        public void Dispose()
        {
            SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        }

        private void SceneManager_activeSceneChanged(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.Scene arg1)
        {
            playerWinLevelProgress.Value = (int) playerStateData.playerGownWinLevelCount.Value;
        }
    }
}
