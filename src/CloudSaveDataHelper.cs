/*
 * Helpers that react to a cloud-save check result and that apply cloud player data locally.
 * ResolveDataConflict shows a modal or a state screen, or saves local data and uploads it, and it
 * calls onDone once on every path. LoadPlayerDataFromCloud overwrites local player data with a
 * cloud copy while keeping the periodic challenge life model registered around that write.
 */
using CotcSdk;
using System;
using Fentaza.CloudSave;
using ICloudSaveService = Fentaza.CloudSave.ICloudSaveService;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;

public class CloudSaveDataHelper
{
    /// <summary>
    /// onDone is invoked at the end of the switch, except for None and CloudSaveEmpty, where it is
    /// invoked when the cloud save returns.
    /// </summary>
    public static void ResolveDataConflict(CloudSaveErrorType errorType, ICloudSaveService cloudSaveService, UIEvent uiEvent, Action onDone, PlayerDataManager playerDataManager)
    {
        // Error types not listed here go straight to the final onDone call with no other action.
        switch (errorType)
        {
            case CloudSaveErrorType.InvalidVersion:
                uiEvent.ShowModal(EnumState.Splash_Update_Required);
                break;
            case CloudSaveErrorType.None:
            case CloudSaveErrorType.CloudSaveEmpty:
                // The local save runs first, so the JSON read back from local storage and uploaded
                // under the CloudSave key holds the latest data.
                playerDataManager.SavePlayerData();
                cloudSaveService.SaveToCloud("CloudSave", playerDataManager.LoadLocalPlayerDataJSON(), (result) =>
                {
                    ActionExtensions.SafeInvokeCallback(onDone);
                });
                // Returning here skips the trailing onDone call and leaves onDone to the upload
                // callback, so it is not invoked twice.
                return;
            case CloudSaveErrorType.ServiceError:
                var modalStruct = new ModalStruct("cloud-save-service-error");
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, modalStruct);
                break;
            case CloudSaveErrorType.DataConflict:
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Cloud_Save_Synchronization);
                break;
        }
        ActionExtensions.SafeInvokeCallback(onDone);
    }

    public static void LoadPlayerDataFromCloud(PlayerData cloudPlayerData, PlayerDataManager playerDataManager, global::PeriodicChallengeSystem periodicChallengeSystem)
    {
        // Unregister life period timer
        periodicChallengeSystem.UnregisterCurrentLifeModel();

        // The life model is unregistered before this overwrite and registered again after it, so
        // registration happens against the cloud data rather than the replaced local data.
        playerDataManager.SavePlayerDataFromObject(cloudPlayerData);

        // Register life period timer
        periodicChallengeSystem.RegisterCurrentLifeModel();
    }
}
