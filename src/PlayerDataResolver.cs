/*
 * Loads the cloud save and checks it against local data. On success the decoded JSON becomes the
 * cloud PlayerData stored in bookKeepingLoadData, then the local copy is loaded and their last
 * update times are compared, and any result but SAME logs a conflict. A failed load only logs an
 * error.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Fentaza.Dreamscapes;
using Zenject;
using UnityEngine;

public class PlayerDataResolver
{
    [Inject] PlayerDataManager playerDataManager;
    [Inject] ICloudSaveService cloudSaveService;
    [Inject] BookKeepingLoadData bookKeepingLoadData;

    static Action<CloudSaveErrorResult> CloudSaveError = (CloudSaveErrorResult obj) => {
        Debug.LogError("CS : Failed to Load Cloud Data. Loading Local Data");
    };

    public void ResolvePlayerData() {
        cloudSaveService.LoadFromCloud((CloudSaveGetResult obj) => {
            Debug.Log("CS: Cloud Data Loaded Successfully");
            bookKeepingLoadData.cloudPlayerData = playerDataManager.LoadPlayerDataFromJSON(obj.decodedContent);
            PlayerData localPlayerData = playerDataManager.LoadLocalPlayerDataObject();
            if(PlayerDataUtility.PlayerData_CompareLastUpdateTime(localPlayerData, bookKeepingLoadData.cloudPlayerData) != ResultCompare.SAME) {
                Debug.Log("CS: Prompt Save Data Conflict");
            }
        }, CloudSaveError);
    }


}
