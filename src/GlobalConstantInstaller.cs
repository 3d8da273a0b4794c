/*
 * Builds the economy constants from four JSON resources and binds them, or binds the
 * inspector-edited copy instead. A second method writes that copy back to the same four files.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using AdvancedInspector;
using System.IO;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "GlobalConstantInstaller", menuName = "Installers/GlobalConstantInstaller")]
public class GlobalConstantInstaller : ScriptableObjectInstaller<GlobalConstantInstaller>
{
    public bool useEditorCurrency;
    public GameEconomyConfig currencyConstant;

    public override void InstallBindings()
    {
        // Built and filled on every install, even when useEditorCurrency then binds the other
        // copy, so all four resources must load either way.
        GameEconomyConfig gc = new GameEconomyConfig();
        TextAsset json;

        json = Resources.Load<TextAsset>("Global Settings/Gameplay");
        // Each file holds a single JSON object, as GameSettingManager reads it. Resources.Load
        // returns null for a missing file.
        gc.GamePlayCurrencyConstant = JsonConvert.DeserializeObject<GameplayRow>(json.text);

        json = Resources.Load<TextAsset>("Global Settings/Boosters");
        gc.BoosterCurrencyConstant = JsonConvert.DeserializeObject<BoostersRow>(json.text);

        json = Resources.Load<TextAsset>("Global Settings/Misc");
        gc.MiscCurrencyConstant = JsonConvert.DeserializeObject<MiscRow>(json.text);

        json = Resources.Load<TextAsset>("Global Settings/Ads");
        gc.AdsCurrencyConstant = JsonConvert.DeserializeObject<AdsRow>(json.text);

        // True binds the asset's own currencyConstant, so inspector edits take effect without
        // being saved to JSON first.
        if (useEditorCurrency)
        {
            Container.BindInstance(currencyConstant);
        }
        else
        {
            Container.BindInstance(gc);
        }
    }

    [Inspect(1)]
    public void SaveCurrencyConstantToJSON()
    {
        string json;

        json = JsonConvert.SerializeObject(currencyConstant.GamePlayCurrencyConstant);
        File.WriteAllText(Application.dataPath + "/Resources/Global Settings/Gameplay.json", json);

        json = JsonConvert.SerializeObject(currencyConstant.BoosterCurrencyConstant);
        File.WriteAllText(Application.dataPath + "/Resources/Global Settings/Boosters.json", json);

        json = JsonConvert.SerializeObject(currencyConstant.MiscCurrencyConstant);
        File.WriteAllText(Application.dataPath + "/Resources/Global Settings/Misc.json", json);

        json = JsonConvert.SerializeObject(currencyConstant.AdsCurrencyConstant);
        File.WriteAllText(Application.dataPath + "/Resources/Global Settings/Ads.json", json);
    }
}
