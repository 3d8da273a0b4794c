/*
 * Turns each non-empty JSON part of a GameConfigJson into its row object and sets it on the
 * injected config. A part that fails to parse throws out of SetGameConfig, after the parts above
 * it have already been set.
 */
using Fentaza.Dreamscapes;
using Newtonsoft.Json;
using Zenject;

/// <summary>
/// Applies a game config to the live economy and analytics configs, which every GameConfigGetter
/// read then sees. An empty part leaves its row as it was.
/// </summary>
public class GameConfigMutator
{
    [Inject]
    private GameEconomyConfig gameEconomyConfig = null;

    [Inject]
    private GameAnalyticsConfig gameAnalyticsConfig = null;

    public void SetGameConfig(GameConfigJson configJson)
    {
        // Auto lets a row's JSON carry $type names for members whose runtime type differs from the
        // declared one, and reads them back as those types.
        JsonSerializerSettings jss = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };
        jss.Converters.Add(new ObscuredValueConverter());

        if (!string.IsNullOrEmpty(configJson.Ads))
            gameEconomyConfig.AdsCurrencyConstant = JsonConvert.DeserializeObject<AdsRow>(configJson.Ads, jss);
        if (!string.IsNullOrEmpty(configJson.Booster))
            gameEconomyConfig.BoosterCurrencyConstant = JsonConvert.DeserializeObject<BoostersRow>(configJson.Booster, jss);
        if (!string.IsNullOrEmpty(configJson.Gameplay))
            gameEconomyConfig.GamePlayCurrencyConstant = JsonConvert.DeserializeObject<GameplayRow>(configJson.Gameplay, jss);
        if (!string.IsNullOrEmpty(configJson.Misc))
            gameEconomyConfig.MiscCurrencyConstant = JsonConvert.DeserializeObject<MiscRow>(configJson.Misc, jss);
        // Analytics is read with Json.NET's default settings, so neither $type names nor
        // ObscuredValueConverter apply to AnalyticsRow.
        if (!string.IsNullOrEmpty(configJson.Analytics))
            gameAnalyticsConfig.analyticsRow = JsonConvert.DeserializeObject<AnalyticsRow>(configJson.Analytics);
    }
}
