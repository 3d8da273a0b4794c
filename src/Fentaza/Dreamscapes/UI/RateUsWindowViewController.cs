using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    /// <summary>
    /// The rate-us window that MainMenuWindowGroupViewController queues after a win. Rating opens
    /// the store page and remembers that the player rated (EverRateUs, saved), so the window is not
    /// queued again; the window's buttons close it through the UI state.
    /// </summary>
    public class RateUsWindowViewController : MonoBehaviour
    {
        [Inject]
        private PlayerSaveMetaDataMutator playerSaveMetaDataMutator;

        [Inject]
        private PlayerDataManager playerDataManager;

        public void RateNow()
        {
            OpenStoreUtility.OpenStoreLink();
            playerSaveMetaDataMutator.SetEverRateUs(true);
            playerDataManager.SaveEverRateUsData();
        }
    }
}
