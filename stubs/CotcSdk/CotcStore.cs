// Stand-in for the CotC backend's database: every gamer (credentials, profile, vfs keys, scores, friends, events, batch data) in one JSON file, persistentDataPath/cotc-standin.json.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace CotcSdk
{
    internal static class CotcStore
    {
        static string s_Path;
        static JObject s_Data;

        static CotcStore() { Engine.Resetting += () => s_Data = null; }

        static JObject Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "cotc-standin.json");
                if (s_Data == null || path != s_Path)
                {
                    s_Path = path;
                    s_Data = File.Exists(path) ? (JObject)Bundle.Parse(File.ReadAllText(path)) : Seed();
                }
                return s_Data;
            }
        }

        static JObject Gamers => (JObject)Data["gamers"];

        /// <summary>A new database holds the local test player's Facebook friends, as players of the game.</summary>
        static JObject Seed()
        {
            s_Data = new JObject { ["gamers"] = new JObject() };
            foreach (JObject friend in FacebookTestPlayer.Friends) Create("facebook", (string)friend["id"], friend);
            return s_Data;
        }

        public static JObject Gamer(string gamerId) => gamerId == null ? null : Gamers[gamerId] as JObject;

        public static string FindByNetwork(string network, string networkId) =>
            Gamers.Properties().FirstOrDefault(p => (string)p.Value["network"] == network && (string)p.Value["networkId"] == networkId)?.Name;

        /// <summary>Registers a gamer with a new id and secret; the profile comes from the social network's user when there is one.</summary>
        public static string Create(string network, string networkId, JObject networkUser)
        {
            var id = Guid.NewGuid().ToString("N").Substring(0, 24);
            Gamers[id] = new JObject
            {
                ["secret"] = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N").Substring(0, 8),
                ["network"] = network,
                ["networkId"] = networkId ?? id,
                ["registerTime"] = DateTime.UtcNow.ToString("o"),
                ["profile"] = Profile(networkUser),
            };
            Save();
            return id;
        }

        public static JObject Profile(JObject networkUser) => new JObject
        {
            ["displayName"] = (string)networkUser?["name"] ?? "Guest",
            ["firstName"] = (string)networkUser?["first_name"] ?? "Guest",
            ["email"] = (string)networkUser?["email"] ?? "",
            ["lang"] = "en",
            ["avatar"] = (string)networkUser?["picture"]?["data"]?["url"] ?? "",
        };

        /// <summary>The gamer's part of a per-domain section, e.g. Section(g, "vfs", "private"); created when missing.</summary>
        public static JObject Section(JObject gamer, string section, string domain)
        {
            var all = gamer[section] as JObject ?? (JObject)(gamer[section] = new JObject());
            return all[domain] as JObject ?? (JObject)(all[domain] = new JObject());
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, s_Data.ToString());
        }
    }
}
