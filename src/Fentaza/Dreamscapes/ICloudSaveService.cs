using System;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Saves the whole player data to the cloud and reads it back. Under it, the key-value store
    /// Fentaza.CloudSave.ICloudSaveService does the transfer.
    /// </summary>
    public interface ICloudSaveService
    {
        void SaveToCloud(Action<CloudSaveSetResult> onSuccess, Action<CloudSaveErrorResult> onError, Action<CloudSaveInvalidResult> onInvalid);
        void LoadFromCloud(Action<CloudSaveGetResult> onSuccess, Action<CloudSaveErrorResult> onError);
    }
}
