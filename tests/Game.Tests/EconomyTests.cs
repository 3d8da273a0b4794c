using System;
using System.IO;
using Fentaza.Analytics;
using Fentaza.Auth;
using Fentaza.Economy;
using Fentaza.IAP;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>J27's receipt check: the backend unlocks a bought pack only for a paid store receipt, and only once.</summary>
    public class EconomyTests
    {
        [Fact]
        public void AnUnpaidReceiptUnlocksNothingAndAPaidOneUnlocksItsCoinsOnce()
        {
            string dir = Directory.CreateTempSubdirectory("game-tests-").FullName;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Engine.Reset();
            // The title's catalog on the backend: a pack of 500 coins (CO).
            File.WriteAllText(Path.Combine(dir, "playfab-standin.json"), @"{ ""devices"": {}, ""titleNews"": [], ""initialCurrencies"": { ""CO"": 0 },
                ""catalog"": [ { ""ItemId"": ""coins_500"", ""Container"": { ""VirtualCurrencyContents"": { ""CO"": 500 } } } ] }");
            // The TT SDK with a PlayFab login.
            Engine.RegisterScene("Test-Economy", () =>
            {
                var sdk = new GameObject("TT-SDK");
                sdk.AddComponent<TTAuth>().primaryAuthPrefab = Engine.Prefab(() => new GameObject("PFAuth", typeof(PFAuth)));
                sdk.AddComponent<TTAnalytics>().analyticsPrefabs = new GameObject[0];
                sdk.AddComponent<TTEconomy>();
            });
            Engine.Start("Test-Economy");
            Engine.Run(0.5f);
            TTEconomy economy = TTEconomy.Instance;
            Assert.Equal(0, economy.PlayerInventory.VirtualCurrencies["CO"]);

            // A Google Play receipt as the store gives it.
            string payload = JsonConvert.SerializeObject(new { json = "{\"orderId\":\"GPA.1\",\"productId\":\"coins_500\"}", signature = "signature" });
            string receipt = JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = "GPA.1", Payload = payload });
            var bought = new IAPReceipt("coins_500", 4.99m, "USD", "GPA.1", receipt, AppStoreType.GooglePlay);
            PFInventory Unlock()
            {
                PFInventory answer = null;
                bool answered = false;
                economy.UnlockContainerWithIAP(bought, inventory => { answer = inventory; answered = true; });
                Engine.Run(0.5f);
                Assert.True(answered);
                return answer;
            }

            // The store answers unpaid: the receipt does not validate.
            Assert.Null(Unlock());
            Assert.Equal(0, economy.PlayerInventory.VirtualCurrencies["CO"]);

            Store.Paid = true;
            Assert.Equal(500, Unlock().VirtualCurrencies["CO"]);
            Assert.Equal(500, economy.PlayerInventory.VirtualCurrencies["CO"]);

            // The same receipt again unlocks nothing.
            Assert.Null(Unlock());
            Assert.Equal(500, economy.PlayerInventory.VirtualCurrencies["CO"]);
        }
    }
}
