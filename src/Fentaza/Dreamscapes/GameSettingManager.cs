/*
 * Fills the injected economy and analytics config objects from JSON text assets under Resources
 * when Zenject calls Initialize, which runs after field injection. The four economy rows go
 * through a serializer with automatic type names and an added converter for obscured values; the
 * analytics row uses default settings. The economy files load in order, then analytics, so an
 * exception in any one stops the rest from loading.
 */
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class GameSettingManager : IInitializable
    {
        [Inject]
        private GameEconomyConfig gameEconomyConfig = null;

        [Inject]
        private GameAnalyticsConfig gameAnalyticsConfig = null;

        public GameSettingManager()
        {
        }

        public void Initialize()
        {
            LoadGameEconomyConfig();
            LoadGameAnalyticsConfig();
        }

        private void LoadGameEconomyConfig()
        {
            JsonSerializerSettings jss = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            };
            jss.Converters.Add(new ObscuredValueConverter());

            // A missing asset makes Resources.Load return null, and text.text then throws a
            // NullReferenceException.
            TextAsset text = Resources.Load<TextAsset>("Global Settings/Gameplay");
            gameEconomyConfig.GamePlayCurrencyConstant = JsonConvert.DeserializeObject<GameplayRow>(text.text, jss);

            text = Resources.Load<TextAsset>("Global Settings/Boosters");
            gameEconomyConfig.BoosterCurrencyConstant = JsonConvert.DeserializeObject<BoostersRow>(text.text, jss);

            text = Resources.Load<TextAsset>("Global Settings/Misc");
            gameEconomyConfig.MiscCurrencyConstant = JsonConvert.DeserializeObject<MiscRow>(text.text, jss);

            text = Resources.Load<TextAsset>("Global Settings/Ads");
            gameEconomyConfig.AdsCurrencyConstant = JsonConvert.DeserializeObject<AdsRow>(text.text, jss);
        }

        private void LoadGameAnalyticsConfig()
        {
            TextAsset text = Resources.Load<TextAsset>("Global Settings/Analytics");
            gameAnalyticsConfig.analyticsRow = JsonConvert.DeserializeObject<AnalyticsRow>(text.text);
        }
    }
}
