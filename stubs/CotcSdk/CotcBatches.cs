// Stand-in for the game's server-side CotC batches (daily reward, daily deal, cloud save key, data migration): small functions over the stored gamer data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CotcSdk
{
    internal static class CotcBatches
    {
        static readonly Dictionary<string, Func<Gamer, Bundle, JToken>> s_Batches = new Dictionary<string, Func<Gamer, Bundle, JToken>>
        {
            { "CreateCloudSaveKey", CreateCloudSaveKey },
            { "MigrateUserData", MigrateUserData },
            { "ClaimDailyReward", (g, p) => ClaimDailyReward(g, ServerDay) },
            { "CustomClaimDailyReward", (g, p) => ClaimDailyReward(g, DateTime.TryParse(p["claimDate"], out var d) ? d.Date : ServerDay) },
            { "SaveDailyReward", SaveDailyReward },
            { "GetDailyDeal", (g, p) => DailyDeals(g, false) },
            { "GetCustomDailyDeal", (g, p) => DailyDeals(g, true) },
            { "PurchaseDailyDeal", PurchaseDailyDeal },
        };

        public static Bundle Run(Gamer gamer, string name, Bundle parameters)
        {
            if (name == null || !s_Batches.TryGetValue(name, out var batch)) throw Cloud.ServerError("BatchNotFound", "No batch named " + name);
            var result = batch(gamer, parameters);
            CotcStore.Save();
            Common.Log("Batch " + name + " -> " + result.ToString(Newtonsoft.Json.Formatting.None));
            return new Bundle(result);
        }

        /// <summary>The server's day changes at midnight UTC-5.</summary>
        static DateTime ServerNow => DateTime.UtcNow.AddHours(-5);
        static DateTime ServerDay => ServerNow.Date;
        static string Day(DateTime day) => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        static JObject State(Gamer gamer) => CotcStore.Section(gamer.Record, "batch", "private");

        static JObject Reward(string type, int amount) => new JObject { ["rewardType"] = type, ["amount"] = amount };

        /// <summary>Stores the value under the private vfs key unless the key exists.</summary>
        static JToken CreateCloudSaveKey(Gamer gamer, Bundle p)
        {
            var vfs = CotcStore.Section(gamer.Record, "vfs", "private");
            bool created = vfs[(string)p["CloudSaveKey"]] == null;
            if (created) vfs[(string)p["CloudSaveKey"]] = p["CloudSaveValue"].Token?.DeepClone();
            return new JObject { ["created"] = created };
        }

        /// <summary>Copies every vfs key of the source gamer into this gamer.</summary>
        static JToken MigrateUserData(Gamer gamer, Bundle p)
        {
            var source = CotcStore.Gamer(p["sourceUserId"]) ?? throw Cloud.ServerError("GamerNotFound", "Unknown source gamer");
            int count = 0;
            foreach (var domain in (source["vfs"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                foreach (var key in ((JObject)domain.Value).Properties())
                {
                    CotcStore.Section(gamer.Record, "vfs", domain.Name)[key.Name] = key.Value.DeepClone();
                    count++;
                }
            return new JObject { ["migrated"] = count };
        }

        // --- Daily reward: a 7-day cycle, one claim a server day; a missed day starts a new cycle -----------------
        static readonly JObject[][] s_DailyRewards =
        {
            new[] { Reward("COIN", 100) }, new[] { Reward("BOOSTER_SHOVEL", 1) }, new[] { Reward("COIN", 200) },
            new[] { Reward("BOOSTER_STRIPE_AREA", 1) }, new[] { Reward("COIN", 300) }, new[] { Reward("BOOSTER_RAINBOW", 1) },
            new[] { Reward("COIN", 500), Reward("BOOSTER_DOUBLE_FLYING", 1) },
        };

        static JObject NewRewardCycle(DateTime day) => new JObject
        {
            ["created"] = Day(day),
            ["dayRewardList"] = new JArray(s_DailyRewards.Select((rewards, i) => new JObject
            {
                ["claimDate"] = Day(day.AddDays(i)),
                ["isClaimed"] = false,
                ["rewards"] = new JArray(rewards.Select(r => r.DeepClone())),
            })),
        };

        /// <summary>Answers {claimTarget (the claimed day, -1 if already claimed today), created, dayRewardList}.</summary>
        static JToken ClaimDailyReward(Gamer gamer, DateTime today)
        {
            var state = State(gamer);
            var cycle = state["dailyReward"] as JObject ?? NewRewardCycle(today);
            var days = (JArray)cycle["dayRewardList"];
            int last = days.Select((d, i) => (bool)d["isClaimed"] ? i : -1).Max();
            int target = -1;
            if (last < 0 || DateTime.Parse((string)days[last]["claimDate"], CultureInfo.InvariantCulture).Date != today)
            {
                target = last + 1;
                if (target >= days.Count || DateTime.Parse((string)days[target]["claimDate"], CultureInfo.InvariantCulture).Date != today)
                {
                    cycle = NewRewardCycle(today);
                    days = (JArray)cycle["dayRewardList"];
                    target = 0;
                }
                days[target]["isClaimed"] = true;
            }
            state["dailyReward"] = cycle;
            var result = (JObject)cycle.DeepClone();
            result["claimTarget"] = target;
            return result;
        }

        /// <summary>Stores the reward cycle the client sends back (the last claim's answer).</summary>
        static JToken SaveDailyReward(Gamer gamer, Bundle p)
        {
            var cycle = (JObject)Bundle.Parse(p["dailyRewardData"]);
            cycle.Remove("claimTarget");
            State(gamer)["dailyReward"] = cycle;
            return new JObject { ["saved"] = true };
        }

        // --- Daily deal: three deals a server day, each bought once ----------------------------------------------
        static readonly JObject[] s_Deals =
        {
            new JObject { ["coinCost"] = 500, ["isHot"] = false, ["dailyDealRewardList"] = new JArray(Reward("BOOSTER_SHOVEL", 2)) },
            new JObject { ["coinCost"] = 800, ["isHot"] = true, ["dailyDealRewardList"] = new JArray(Reward("BOOSTER_RAINBOW", 2)) },
            new JObject { ["coinCost"] = 600, ["isHot"] = false, ["dailyDealRewardList"] = new JArray(Reward("BOOSTER_STRIPE_AREA", 2)) },
            new JObject { ["coinCost"] = 700, ["isHot"] = false, ["dailyDealRewardList"] = new JArray(Reward("BOOSTER_DOUBLE_FLYING", 2)) },
        };

        /// <summary>Answers {created, dailyDealData: [{id, isPurchased, purchaseDate, dealData}], remainingTime (seconds to the next server day)}.</summary>
        static JToken DailyDeals(Gamer gamer, bool renew)
        {
            var state = State(gamer);
            var deals = state["dailyDeal"] as JObject;
            var today = ServerDay;
            if (renew || deals == null || (string)deals["created"] != Day(today))
            {
                int first = (int)(today - new DateTime(2000, 1, 1)).TotalDays;
                var list = new JArray { Deal(today, 0, new JObject { ["coinCost"] = 0, ["isHot"] = false, ["dailyDealRewardList"] = new JArray(Reward("LIFE", 1)) }) };
                for (int i = 1; i < 3; i++) list.Add(Deal(today, i, s_Deals[(first + i) % s_Deals.Length]));
                state["dailyDeal"] = deals = new JObject { ["created"] = Day(today), ["dailyDealData"] = list };
            }
            var result = (JObject)deals.DeepClone();
            result["remainingTime"] = (float)(today.AddDays(1) - ServerNow).TotalSeconds;
            return result;
        }

        static JObject Deal(DateTime day, int index, JObject dealData) => new JObject
        {
            ["id"] = day.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "-" + index,
            ["isPurchased"] = false,
            ["purchaseDate"] = null,
            ["dealData"] = dealData.DeepClone(),
        };

        /// <summary>Marks today's deal bought and answers the deals; a refusal is answered as {error, message}.</summary>
        static JToken PurchaseDailyDeal(Gamer gamer, Bundle p)
        {
            var deals = (JObject)DailyDeals(gamer, false);
            var deal = deals["dailyDealData"].FirstOrDefault(d => (string)d["id"] == (string)p["dealId"]);
            if (deal == null) return new JObject { ["error"] = "DealNotFound", ["message"] = "This deal is not on offer today" };
            if ((bool)deal["isPurchased"]) return new JObject { ["error"] = "AlreadyPurchased", ["message"] = "This deal was already bought" };
            deal["isPurchased"] = true;
            deal["purchaseDate"] = DateTime.UtcNow.ToString("o");
            var stored = (JObject)State(gamer)["dailyDeal"];
            stored["dailyDealData"] = deals["dailyDealData"].DeepClone();
            return deals;
        }
    }
}
