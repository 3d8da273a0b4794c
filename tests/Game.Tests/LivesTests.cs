using System.Collections.Generic;
using System.Linq;
using CotcSdk;
using Fentaza.Auth;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J35, J36: the player's lives in the garden (the lives window's countdown and refill) and lives from
    /// Facebook friends (the backend and sign-in stand-ins).</summary>
    public class LivesTests
    {
        const string Menu = "UI/MainMenu/";

        /// <summary>A returning player (level 50, 1000 coins) with the given lives, the last one lost secondsAgo.</summary>
        static void Player(int lives, double secondsAgo)
        {
            ES2.Save(50, "GameLevel");
            ES2.Save(lives, "PlayerGameLife2");
            ES2.Save(DateTimeUtility.GetUnixTimestampNow() - secondsAgo, "PlayerGameLifeLastAdded2");
        }

        [Fact]
        public void WithNoLivesPlayOpensTheLivesWindowWhoseRefillFillsThemForCoins()
        {
            Start.Game(Prod.ENVIRONMENT, 4f, () => Player(0, 60));
            const string window = Menu + "LivesWindow(Clone)/";
            Program.Run("click " + Menu + "FooterWindow(Clone)/playButton");
            Assert.Equal(EnumState.Lives, Start.Scene<UIModel>().activeState.Name);
            Assert.Matches("^29:[0-5][0-9]$", Start.Text(window + "lifeCountdownLabel"));
            Assert.Equal("900", Start.Text(window + "buyPriceText"));

            Program.Run("click " + window + "buyButton");
            Engine.Run(1f);
            Assert.Equal("5", Start.Text(Menu + "HeaderWindow(Clone)/labelLife"));
            Assert.Equal("100", Start.Text(Menu + "HeaderWindow(Clone)/labelCoin"));
            Assert.Equal(EnumState.MainMenu_Reward, Start.Scene<UIModel>().activeState.Name);
            Assert.Equal(5, ES2.Load<int>("PlayerGameLife2"));
        }

        /// <summary>J35: a returning player's lost lives come back one per refresh time (1800 s) since the last change, up to
        /// the maximum.</summary>
        [Fact]
        public void LostLivesComeBackOnePerRefreshTimeSinceTheLastChange()
        {
            // 1 life left, last changed 2.5 refresh times ago: two lives came back, the third is 900 s away.
            double changed = 0;
            Start.Game(Prod.ENVIRONMENT, 4f, () => { Player(1, 4500); changed = ES2.Load<double>("PlayerGameLifeLastAdded2"); });
            Assert.Equal("3", Start.Text(Menu + "HeaderWindow(Clone)/labelLife"));
            Assert.Equal(changed + 2 * 1800, ES2.Load<double>("PlayerGameLifeLastAdded2"));

            // Restarted 3.5 refresh times after the last change: the saved 3 lives fill up and stop at the maximum.
            Start.Game(Prod.ENVIRONMENT, 4f, () => ES2.Save(DateTimeUtility.GetUnixTimestampNow() - 6300, "PlayerGameLifeLastAdded2"), newDataFolder: false);
            Assert.Equal("5", Start.Text(Menu + "HeaderWindow(Clone)/labelLife"));
        }

        [Fact]
        public void FriendsFetchedAtLoginAreAskedAndSentLivesAndTheInboxClaimsALifeAndAnswersAnAsk()
        {
            // Signed in with the settings' Facebook button; its first link's reward claimed.
            Start.Game(Prod.ENVIRONMENT, 4f, () => Player(0, 60));
            Start.Click(Menu + "HeaderWindow(Clone)/buttonSettings", 0.5f);
            Start.Click("UI/Settings/SettingsWindow(Clone)/buttonFacebook", 3f);
            Start.Click(Menu + "RewardWindow(Clone)/buttonClaim", 0.5f);
            string player = TTAuth.Instance.PrimaryUserId;

            // The friends' devices (later Alice sends a life, Bob asks for one, through the game's own social calls).
            Gamer alice = Friend("100000000000002"), bob = Friend("100000000000003");
            var aliceReceived = new List<string>();
            alice.StartEventLoop().ReceivedEvent += (loop, e) => aliceReceived.Add((string)e.Message["event"]["type"]);
            var bobReceived = new List<string>();
            bob.StartEventLoop().ReceivedEvent += (loop, e) => bobReceived.Add((string)e.Message["event"]["type"]);

            // Before the inbox was opened, the lives window asks one friend for a life, then all the others (select-all
            // passes over the friend already asked), then sends them all lives.
            const string ask = Menu + "AskSendLivesWindow(Clone)/";
            Program.Run("click " + Menu + "FooterWindow(Clone)/playButton");
            Program.Run("click " + Menu + "LivesWindow(Clone)/buttonAskLives");
            Program.Run("click " + ask + "friendListLayoutGroup/FriendSelect(Clone)[0]/selectButton");
            Program.Run("click " + ask + "askSendLifeButton");
            Engine.Run(1f);
            foreach (string mode in new[] { "buttonAskLives", "buttonSendLives" })
            {
                Program.Run("click " + Menu + "LivesWindow(Clone)/" + mode);
                Program.Run("click " + ask + "selectAllFriendsButton");
                Program.Run("click " + ask + "askSendLifeButton");
                Engine.Run(1f);
            }
            var askThenSend = new[] { CotcSocial.SOLLERIO_SOCIAL_EVENT_ASK_LIFE, CotcSocial.SOLLERIO_SOCIAL_EVENT_SEND_LIFE };
            Assert.Equal(askThenSend, aliceReceived);
            Assert.Equal(askThenSend, bobReceived);
            Program.Run("click " + Menu + "LivesWindow(Clone)/buttonClose");
            Send(alice, player, CotcSocial.SOLLERIO_SOCIAL_EVENT_SEND_LIFE);
            Send(bob, player, CotcSocial.SOLLERIO_SOCIAL_EVENT_ASK_LIFE);

            Program.Run("click " + Menu + "LivesWidgetWindow(Clone)/widgetLives/buttonWidgetLives");
            Engine.Run(2f);
            Assert.Equal(EnumState.Lives_Inbox, Start.Scene<UIModel>().activeState.Name);
            const string rows = Menu + "LivesInboxWindow(Clone)/inboxListParent/";
            Transform list = Engine.Find(rows).transform;
            Assert.Equal("Bob Bloom asks you for a life", list.GetChild(0).Find("messageText").GetComponent<Text>().text);
            Assert.Equal("Alice Gardner sent you a life", list.GetChild(1).Find("messageText").GetComponent<Text>().text);

            Program.Run("click " + rows + "LivesInboxRow(Clone)[1]/receiveLivesParent/receiveLifeButton");
            Engine.Run(1f);
            Assert.Equal("1", Start.Text(Menu + "HeaderWindow(Clone)/labelLife"));
            Assert.Empty(Start.Project<BookKeepingSocialData>().playerSocialData.receivedSendLifeDatas);

            Program.Run("click " + Menu + "LivesWidgetWindow(Clone)/widgetLives/buttonWidgetLives");
            Engine.Run(2f);
            Program.Run("click " + rows + "LivesInboxRow(Clone)/sendLivesParent/sendLifeButton");
            Engine.Run(1f);
            Assert.Equal(askThenSend.Append(CotcSocial.SOLLERIO_SOCIAL_EVENT_SEND_LIFE), bobReceived);
            Assert.Empty(Start.Project<BookKeepingSocialData>().playerSocialData.receivedAskLifeDatas);

            // A restart with a life and an ask waiting: the login fetches the new requests, so the first tap lists them.
            Start.Game(Prod.ENVIRONMENT, 4f, () =>
            {
                Send(alice, player, CotcSocial.SOLLERIO_SOCIAL_EVENT_SEND_LIFE);
                Send(bob, player, CotcSocial.SOLLERIO_SOCIAL_EVENT_ASK_LIFE);
            }, newDataFolder: false);
            Program.Run("click " + Menu + "LivesWidgetWindow(Clone)/widgetLives/buttonWidgetLives");
            Engine.Run(2f);
            Assert.Equal(EnumState.Lives_Inbox, Start.UiState);
            list = Engine.Find(rows).transform;
            Assert.Equal("Alice Gardner sent you a life", list.GetChild(1).Find("messageText").GetComponent<Text>().text);
        }

        /// <summary>A friend of the test player signed in with Facebook on another device.</summary>
        static Gamer Friend(string facebookId)
        {
            Gamer gamer = null;
            new GameObject("FriendDevice").AddComponent<CotcGameObject>().GetCloud()
                .Done(cloud => cloud.Login(LoginNetwork.Facebook, facebookId, "token").Done(g => gamer = g));
            Engine.Run(0.2f);
            return gamer;
        }

        static void Send(Gamer from, string to, string type)
        {
            var social = new CotcSocial();
            social.Init(from, new BookKeepingSocialData());
            social.SendEvents(new List<string> { to }, type, _ => { }, _ => { });
            Engine.Run(0.2f);
        }
    }
}
