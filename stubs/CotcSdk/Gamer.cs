// Stand-in for CotcSdk.Gamer and its APIs (account, profile, vfs, scores, community, batches, event loop), answered from the local store.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace CotcSdk
{
    public enum ScoreOrder { HighToLow, LowToHigh }

    public class Gamer
    {
        internal Gamer(string gamerId) { GamerId = gamerId; }

        internal JObject Record => CotcStore.Gamer(GamerId) ?? throw Cloud.ServerError("GamerNotFound");

        public string GamerId { get; }
        public string GamerSecret => (string)Record["secret"];
        public LoginNetwork Network => (LoginNetwork)Enum.Parse(typeof(LoginNetwork), (string)Record["network"], true);

        public GamerAccountMethods Account => new GamerAccountMethods(this);
        public GamerProfileMethods Profile => new GamerProfileMethods(this);
        public GamerVfs GamerVfs => new GamerVfs(this, "private");
        public GamerScores Scores => new GamerScores(this, "private");
        public GamerCommunity Community => new GamerCommunity(this, "private");
        public GamerBatches Batches => new GamerBatches(this);

        /// <summary>Delivers the events sent to this gamer in the domain, each frame, until stopped.</summary>
        public DomainEventLoop StartEventLoop(string domain = "private") => new DomainEventLoop(this, domain);
    }

    public class GamerAccountMethods
    {
        readonly Gamer m_Gamer;
        internal GamerAccountMethods(Gamer gamer) { m_Gamer = gamer; }

        /// <summary>Links the gamer to a network account; fails with "UserExists" when another gamer has it.</summary>
        public Promise<Done> Convert(string network, string networkId, string networkSecret) => Cloud.Answer(() =>
        {
            // The networkSecret argument is not used in this stub, so no credential is checked
            // before the account is linked. The real backend verifies the network account's secret
            // or token first.
            var owner = CotcStore.FindByNetwork(network, networkId);
            if (owner != null && owner != m_Gamer.GamerId) throw Cloud.ServerError("UserExists");
            var record = m_Gamer.Record;
            record["network"] = network;
            record["networkId"] = networkId;
            var user = FacebookTestPlayer.Find(networkId);
            if (network == "facebook" && user != null) record["profile"] = CotcStore.Profile(user);
            CotcStore.Save();
            return new Done(true);
        });

        public Promise<Done> Unlink(LoginNetwork network) => Cloud.Answer(() =>
        {
            var record = m_Gamer.Record;
            if ((string)record["network"] != network.Describe()) throw Cloud.ServerError("NotLinked");
            record["network"] = "anonymous";
            record["networkId"] = m_Gamer.GamerId;
            CotcStore.Save();
            return new Done(true);
        });
    }

    public class GamerProfileMethods
    {
        readonly Gamer m_Gamer;
        internal GamerProfileMethods(Gamer gamer) { m_Gamer = gamer; }

        public Promise<Bundle> Get() => Cloud.Answer(() => new Bundle(m_Gamer.Record["profile"].DeepClone()));

        public Promise<Bundle> Outline() => Cloud.Answer(() =>
        {
            var record = m_Gamer.Record;
            return new Bundle(new JObject
            {
                ["network"] = record["network"],
                ["networkid"] = record["networkId"],
                ["registerTime"] = record["registerTime"],
                ["profile"] = record["profile"].DeepClone(),
            });
        });
    }

    public class GamerVfs
    {
        readonly Gamer m_Gamer;
        readonly string m_Domain;
        internal GamerVfs(Gamer gamer, string domain) { m_Gamer = gamer; m_Domain = domain; }

        public GamerVfs Domain(string domain) => new GamerVfs(m_Gamer, domain);

        /// <summary>Answers {"result": {key: value}}.</summary>
        public Promise<Bundle> GetValue(string key) => Cloud.Answer(() =>
        {
            var value = CotcStore.Section(m_Gamer.Record, "vfs", m_Domain)[key] ?? throw Cloud.ServerError("KeyNotFound", "Key not found: " + key);
            return new Bundle(new JObject { ["result"] = new JObject { [key] = value.DeepClone() } });
        });

        public Promise<Done> SetValue(string key, Bundle value) => Cloud.Answer(() =>
        {
            CotcStore.Section(m_Gamer.Record, "vfs", m_Domain)[key] = value.Token?.DeepClone() ?? JValue.CreateNull();
            CotcStore.Save();
            return new Done(true);
        });
    }

    public class GamerInfo
    {
        readonly JObject m_Data;
        internal GamerInfo(string gamerId, JObject record)
        {
            GamerId = gamerId;
            m_Data = new JObject { ["_id"] = gamerId, ["gamer_id"] = gamerId, ["profile"] = record["profile"].DeepClone() };
        }

        public string GamerId { get; }
        public Bundle this[string key] => Bundle.Of(m_Data[key]);
    }

    public class Score
    {
        public GamerInfo GamerInfo { get; internal set; }
        public long Value { get; internal set; }
    }

    public class NonpagedList<T> : List<T>
    {
    }

    public class GamerScores
    {
        readonly Gamer m_Gamer;
        readonly string m_Domain;
        internal GamerScores(Gamer gamer, string domain) { m_Gamer = gamer; m_Domain = domain; }

        public GamerScores Domain(string domain) => new GamerScores(m_Gamer, domain);

        /// <summary>Keeps the gamer's best score on the board (or this one, with forceSave).</summary>
        public Promise<Done> Post(long score, string board, ScoreOrder order, string scoreInfo = null, bool forceSave = false) => Cloud.Answer(() =>
        {
            var boards = CotcStore.Section(m_Gamer.Record, "scores", m_Domain);
            var old = boards[board];
            bool better = old == null || (order == ScoreOrder.HighToLow ? score > (long)old["value"] : score < (long)old["value"]);
            if (better || forceSave)
            {
                boards[board] = new JObject { ["value"] = score, ["info"] = scoreInfo, ["order"] = order.ToString() };
                CotcStore.Save();
            }
            return new Done(better || forceSave);
        });

        /// <summary>The scores on the board of the gamer and the gamer's friends, best first.</summary>
        public Promise<NonpagedList<Score>> ListFriendScores(string board) => Cloud.Answer(() =>
        {
            var ids = CotcStore.Section(m_Gamer.Record, "friends", m_Domain).Properties().Select(p => p.Name).Prepend(m_Gamer.GamerId);
            var scores = new List<Score>();
            foreach (var id in ids)
            {
                var record = CotcStore.Gamer(id);
                var entry = record == null ? null : CotcStore.Section(record, "scores", m_Domain)[board];
                if (entry != null) scores.Add(new Score { GamerInfo = new GamerInfo(id, record), Value = (long)entry["value"] });
            }
            bool lowFirst = (string)CotcStore.Section(m_Gamer.Record, "scores", m_Domain)[board]?["order"] == nameof(ScoreOrder.LowToHigh);
            var list = new NonpagedList<Score>();
            list.AddRange(lowFirst ? scores.OrderBy(s => s.Value) : scores.OrderByDescending(s => s.Value));
            return list;
        });
    }

    public class SocialNetworkFriend
    {
        public SocialNetworkFriend(string id, string firstName, string lastName, string name)
        {
            Id = id;
            Name = name ?? (firstName + " " + lastName).Trim();
        }

        public string Id { get; }
        public string Name { get; }
        /// <summary>The gamer who plays with this account, or null when the friend does not play.</summary>
        public GamerInfo ClanInfo { get; internal set; }
    }

    public class SocialNetworkFriendResponse
    {
        public Dictionary<LoginNetwork, List<SocialNetworkFriend>> ByNetwork { get; } = new Dictionary<LoginNetwork, List<SocialNetworkFriend>>();
    }

    public delegate void EventLoopHandler(DomainEventLoop sender, EventLoopArgs e);

    public class EventLoopArgs
    {
        internal EventLoopArgs(Bundle message) { Message = message; }
        /// <summary>{"type": "user", "from": gamer id, "name": sender's name, "event": the sent data, "id"}.</summary>
        public Bundle Message { get; }
    }

    public class GamerCommunity
    {
        readonly Gamer m_Gamer;
        readonly string m_Domain;
        internal GamerCommunity(Gamer gamer, string domain) { m_Gamer = gamer; m_Domain = domain; }

        public GamerCommunity Domain(string domain) => new GamerCommunity(m_Gamer, domain);

        /// <summary>Finds which of the network friends play; with automatching they become the gamer's friends.</summary>
        public Promise<SocialNetworkFriendResponse> ListNetworkFriends(LoginNetwork network, List<SocialNetworkFriend> friends, bool automatching = false) => Cloud.Answer(() =>
        {
            var response = new SocialNetworkFriendResponse();
            response.ByNetwork[network] = friends;
            foreach (var friend in friends)
            {
                var id = CotcStore.FindByNetwork(network.Describe(), friend.Id);
                if (id == null || id == m_Gamer.GamerId) continue;
                friend.ClanInfo = new GamerInfo(id, CotcStore.Gamer(id));
                if (!automatching) continue;
                CotcStore.Section(m_Gamer.Record, "friends", m_Domain)[id] = true;
                CotcStore.Section(CotcStore.Gamer(id), "friends", m_Domain)[m_Gamer.GamerId] = true;
            }
            CotcStore.Save();
            return response;
        });

        /// <summary>Queues the event for the gamer; it is delivered by that gamer's event loop.</summary>
        public Promise<Done> SendEvent(string gamerId, Bundle eventData) => Cloud.Answer(() =>
        {
            var to = CotcStore.Gamer(gamerId) ?? throw Cloud.ServerError("GamerNotFound");
            var id = Guid.NewGuid().ToString("N");
            CotcStore.Section(to, "events", m_Domain)[id] = new JObject
            {
                ["type"] = "user",
                ["id"] = id,
                ["from"] = m_Gamer.GamerId,
                ["name"] = m_Gamer.Record["profile"]["displayName"],
                ["event"] = eventData.Token?.DeepClone(),
            };
            CotcStore.Save();
            return new Done(true);
        });
    }

    public class DomainEventLoop
    {
        readonly Gamer m_Gamer;
        readonly string m_Domain;
        bool m_Stopped;

        internal DomainEventLoop(Gamer gamer, string domain)
        {
            m_Gamer = gamer;
            m_Domain = domain;
            // The real SDK's event loop long-polls the server. This stub instead reads the gamer's
            // queued events from the local store each time ServiceLoop calls Deliver, and removes
            // them from the store as it hands them out.
            ServiceLoop.Poll(Deliver);
        }

        public event EventLoopHandler ReceivedEvent;

        public void Stop() => m_Stopped = true;

        bool Deliver()
        {
            if (m_Stopped) return false;
            var record = CotcStore.Gamer(m_Gamer.GamerId);
            var queue = record == null ? null : CotcStore.Section(record, "events", m_Domain);
            if (queue == null || !queue.HasValues) return true;
            var messages = queue.Properties().Select(p => p.Value).ToList();
            queue.RemoveAll();
            CotcStore.Save();
            foreach (var message in messages) ReceivedEvent?.Invoke(this, new EventLoopArgs(new Bundle(message)));
            return !m_Stopped;
        }
    }

    public class GamerBatches
    {
        readonly Gamer m_Gamer;
        internal GamerBatches(Gamer gamer) { m_Gamer = gamer; }

        /// <summary>Runs a server-side batch by name; an unknown name fails with a CotcException.</summary>
        public Promise<Bundle> Run(string batchName, Bundle batchParams = null) =>
            Cloud.Answer(() => CotcBatches.Run(m_Gamer, batchName, batchParams ?? Bundle.CreateObject()));
    }
}
