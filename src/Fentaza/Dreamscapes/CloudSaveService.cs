/*
 * Saves and loads the player data JSON through the injected cloud store, always under
 * CLOUD_SAVE_KEY, and turns each store result into this namespace's result types. A save is
 * refused while bookKeepingLoadData says the local data has not loaded properly, and then only
 * onInvalid hears of it. Any callback may be null and is then skipped.
 */
using System;
using Fentaza.CloudSave;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The player data as JSON under one cloud key.
    /// </summary>
    public class CloudSaveService : Fentaza.Dreamscapes.ICloudSaveService
    {
        public const string CLOUD_SAVE_KEY = "CloudSave";

        [Inject]
        private Fentaza.CloudSave.ICloudSaveService cloudStore = null;

        [Inject]
        private PlayerDataManager playerDataManager = null;

        [Inject]
        private BookKeepingLoadData bookKeepingLoadData = null;

        public void SaveToCloud(Action<CloudSaveSetResult> onSuccess, Action<CloudSaveErrorResult> onError, Action<CloudSaveInvalidResult> onInvalid)
        {
            if (!bookKeepingLoadData.playerDataLoadedProperly)
            {
                if (onInvalid != null) onInvalid(new CloudSaveInvalidResult(CloudSaveInvalidResult.InvalidReason.PLAYER_DATA_NOT_LOADED));
                return;
            }
            cloudStore.SaveToCloud(CLOUD_SAVE_KEY, playerDataManager.LoadLocalPlayerDataJSON(), result =>
            {
                // A failed save passes the store's own error type and message on unchanged.
                if (result.IsSuccess)
                {
                    if (onSuccess != null) onSuccess(new CloudSaveSetResult(result));
                }
                else if (onError != null)
                {
                    onError(new CloudSaveErrorResult(result.ErrorType, result.ErrorMessage));
                }
            });
        }

        public void LoadFromCloud(Action<CloudSaveGetResult> onSuccess, Action<CloudSaveErrorResult> onError)
        {
            cloudStore.LoadFromCloud(CLOUD_SAVE_KEY, result =>
            {
                // A successful load with null or empty content goes to onError as CloudSaveEmpty,
                // so onSuccess only ever receives non-empty JSON.
                if (result.IsSuccess && !string.IsNullOrEmpty(result.Value))
                {
                    if (onSuccess != null) onSuccess(new CloudSaveGetResult(result.Value));
                }
                else if (onError != null)
                {
                    onError(result.IsSuccess
                        ? new CloudSaveErrorResult(CloudSaveErrorType.CloudSaveEmpty, "No player data in the cloud")
                        : new CloudSaveErrorResult(result.ErrorType, result.ErrorMessage));
                }
            });
        }
    }
}
