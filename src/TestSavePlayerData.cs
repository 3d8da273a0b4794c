/*
 * Test panel for saving and loading player data as local JSON and through the cloud save service.
 * Start prepares the resource path and serializer settings that the file save and load methods
 * depend on, and every frame the panel text is rebuilt from coin, life, shovel and three booster
 * counts. File saving writes the locally loaded PlayerData into a Resources folder under the asset
 * path, where LoadPlayerDataFromJSON reads it back as a TextAsset. Cloud calls report through
 * callbacks, and a cloud load is parsed and stored as local player data.
 */
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;
using Zenject;
using Newtonsoft.Json;
using PlayFab.Json;
using Fentaza.Auth;

public class TestSavePlayerData : MonoBehaviour {

    [Inject]
    PlayerDataManager playerDataManager;

    [Inject]
    PlayerStateData playerStateData;

    [Inject]
    PlayerBoosterData playerBoosterData;
    
    [Inject]
    PlayerBoosterDataMutator playerBoosterDataMutator;

    [Inject]
    ICloudSaveService cloudSaveService;
    
    [Inject]
    PlayerDataResolver playerDataResolver;

    string dataPath = string.Empty;
    public Text textProgress;
    JsonSerializerSettings settings;

    void Start()
    {
        InitSaveSetting();
        UpdateProgressText();
    }

    void Update()
    {
        UpdateProgressText();
    }

    void InitSaveSetting()
    {
        dataPath = "CloudSaveData/PD";
        // TypeNameHandling.Auto writes a $type entry whenever a value's runtime type differs from
        // its declared type, so such members deserialize to the right class; save and load share
        // this settings object and its converter.
        settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        settings.Converters.Add(new ObscuredValueConverter());
    }

    public void SavePlayerDataMinified()
    {
        SavePlayerDataToJSON(Formatting.None);
    }

    public void SavePlayerDataIndented()
    {
        SavePlayerDataToJSON(Formatting.Indented);
    }

    void SavePlayerDataToJSON(Formatting format)
    {
        // The file name is dataPath plus .json, matching the extension-less path Resources.Load
        // uses in LoadPlayerDataFromJSON.
        string path = Application.dataPath + "/@@-SOLLERIO/02-Sandbox/Cloud Save Test/Resources/" + dataPath +".json";
        PlayerData playerDataObject = playerDataManager.LoadLocalPlayerDataObject();
        string jsonData = JsonConvert.SerializeObject(playerDataObject, format, settings);
        System.IO.File.WriteAllText(path, jsonData);
    }

    public void LoadPlayerDataFromJSON()
    {
        TextAsset playerDataAsText = Resources.Load<TextAsset>(dataPath);
        PlayerData playerDataObject = JsonConvert.DeserializeObject<PlayerData>(playerDataAsText.text, settings);
        playerDataManager.SavePlayerDataFromObject(playerDataObject);
    }

    void UpdateProgressText()
    {
        string text = string.Empty;
        text += "COIN : " + playerStateData.coin.Value + "\n";
        text += "LIFE : " + playerStateData.life.Value + "\n";
        text += "SHOVEL : " + playerBoosterData.shovel.Value + "\n";
        text += "BOOSTER STRIPE : " + playerBoosterDataMutator.GetBoosterAmount(BoosterType.STRIPE_AREA) + "\n";
        text += "BOOSTER RAINBOW : " + playerBoosterDataMutator.GetBoosterAmount(BoosterType.RAINBOW) + "\n";
        text += "BOOSTER DOUBLE FLYING : " + playerBoosterDataMutator.GetBoosterAmount(BoosterType.DOUBLE_FLYING);
        textProgress.text = text;
    }

    public void SaveToCloud()
    {
        // The three callbacks cover success, a service error, and a save the service reports as
        // invalid.
        cloudSaveService.SaveToCloud(
            (obj) =>
            {
                Debug.Log("Save To Cloud Success " + TTAuth.Instance.PrimaryUserId);
                Debug.Log(obj.result.DataVersion);
            },
            (obj) =>
            {
                Debug.LogError("PlayFab Update Error ("+ obj.error.Error +") : " + obj.error.ErrorMessage);
            },
            (obj) =>
            {
                Debug.LogError("Save To Cloud Invalid (" + obj.cloudSaveInvalidReason.ToString() + ")");   
            }
        );
    }

    public void LoadFromCloud()
    {
        cloudSaveService.LoadFromCloud(
            (obj) =>
            {
                Debug.Log("Load From Cloud Success " + TTAuth.Instance.PrimaryUserId);
                // The downloaded content is parsed first and then saved as the local player data.
                PlayerData playerDataObject = playerDataManager.LoadPlayerDataFromJSON(obj.decodedContent);
                playerDataManager.SavePlayerDataFromObject(playerDataObject);
            },
            (obj) =>
            {
                Debug.LogError("PlayFab Get Error ("+ obj.error.Error +") : " + obj.error.ErrorMessage);
            }
        );
    }

    public void ResolvePlayerData()
    {
        playerDataResolver.ResolvePlayerData();
    }
}
