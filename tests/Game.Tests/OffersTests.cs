using System;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.StandIn;
using Xunit;
using Zenject;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J28 the special offers (the online one of the served announcements, the level one of the local
    /// schedule) and their widgets, J30 the daily deal, J34 the reward window, in the garden (04).</summary>
    public class OffersTests
    {
        const string Menu = "UI/MainMenu/";
        const string Offer = Menu + "SpecialOfferWindow(Clone)/";
        const string Widgets = Menu + "WidgetWindow(Clone)/";

        static void Paid(string command)
        {
            Store.Paid = true;
            try
            {
                Program.Run(command);
                Engine.Run(0.5f);
            }
            finally
            {
                Store.Paid = false;
            }
        }

        [Fact]
        public void TheServedOfferAndAfterALossTheLevelOfferPopUpInTheHubAndStayWidgetsAndTheRewardWidgetIsClaimedOnce()
        {
            // A returning player at level 2 (the garden offer's levels are 2 and 3) through the disclaimer and the splash's
            // load (announcements from stubs/server): the hub shows the served offer.
            Start.Game(Prod.DISCLAIMER, 1f, () => ES2.Save(2, "GameLevel"));
            Start.Click("Canvas/disclaimerWindow/okButton", 6f);
            Start.Click("UI/Splash/MainMenuWindow(Clone)/playButton", 8f);
            var state = Start.Project<PlayerStateData>();
            int coins = state.coin.Value;
            Assert.Equal(EnumState.IAP_SpecialOffer, Start.UiState);
            Assert.Equal("Spring Offer", Start.Text(Offer + "textTitle"));
            Assert.Equal("3000", Start.Text(Offer + "rewardElementParent/RewardElement(Clone)/textRewardAmount"));
            // Unpaid: the notice, nothing granted; closing goes on to the hub.
            Program.Run("click " + Offer + "buttonBuy");
            Engine.Run(0.5f);
            Assert.Equal("The purchase could not be completed.", Start.Text(Menu + "ModalWindow(Clone)/textMessage"));
            Program.Run("click " + Menu + "ModalWindow(Clone)/buttonYes");
            Program.Run("click " + Offer + "buttonClose");
            Engine.Run(0.5f);
            Assert.Equal(EnumState.MainMenu, Start.UiState);
            Assert.Equal(coins, (int)state.coin.Value);

            // Level 2 lost from the loadout (given up after a move): back in the hub, the level offer pops up.
            Start.Click(Menu + "FooterWindow(Clone)/playButton", 1f);
            Start.Click(Menu + "LoadoutWindow(Clone)/buttonPlay", 6f);
            MatchThreeTests.Swipe();
            Program.Run("click CanvasGame/buttonQuit");
            Start.Click("UI/MatchThree/QuitWindow(Clone)/buttonQuit", 1f);
            Start.Click("UI/MatchThree/LoadoutWindow(Clone)/buttonClose", 8f);
            Assert.Equal("Garden Offer", Start.Text(Offer + "textTitle"));
            Program.Run("click " + Offer + "buttonClose");
            Engine.Run(0.5f);
            Assert.Equal(EnumState.MainMenu, Start.UiState);

            // Its widget opens it again.
            Program.Run("click " + Widgets + "offerWidgets/Widget(Clone)/buttonWidget");
            Assert.Equal(EnumState.IAP_SpecialOffer, Start.UiState);
            Program.Run("click " + Offer + "buttonClose");

            // The reward widget: its 100 coins once, in the reward window; the widget goes.
            Program.Run("click " + Widgets + "rewardWidgets/Widget(Clone)/buttonWidget");
            Engine.Run(0.5f);
            Assert.Equal(EnumState.MainMenu_Reward, Start.UiState);
            Assert.Equal("100", Start.Text(Menu + "RewardWindow(Clone)/rewardElementParent/RewardElement(Clone)/textRewardAmount"));
            Program.Run("click " + Menu + "RewardWindow(Clone)/buttonClaim");
            Engine.Run(0.5f);
            Assert.Equal(EnumState.MainMenu, Start.UiState);
            Assert.Equal(coins + 100, (int)state.coin.Value);
            Assert.Empty(Engine.Find(Widgets + "rewardWidgets").GetComponentsInChildren<WidgetLayoutElementViewController>());
            Assert.True(Start.Project<PlayerIAPDataMutator>().IsRewardClaimed("welcome-reward"));

            // Saved with the player's data: after a restart it is not offered again.
            Start.Game(Prod.DISCLAIMER, 8f, newDataFolder: false);
            Assert.Equal(coins + 100, (int)Start.Project<PlayerStateData>().coin.Value);
            Assert.DoesNotContain(Start.Project<BookKeepingLoadData>().widgetGetRewardList, w => w.ID == "welcome-reward");
        }

        [Fact]
        public void ALevelOfferMetAfterALevelStaysAWidgetUntilItsOnePurchase()
        {
            // A returning player now at level 4 (no offer of its own) who met the garden offer (levels 2 and 3) at level 2,
            // its time not yet out: in the garden it is a widget.
            Start.Game(Prod.ENVIRONMENT, 5f, () =>
            {
                ES2.Save(4, "GameLevel");
                ES2.Save(new Dictionary<string, int> { { "garden-offer", 2 } }, "PlayerIAPScheduleLevelEncounter");
                ES2.Save(new Dictionary<string, string> { { "garden-offer", DateTime.UtcNow.AddHours(12).ToString() } }, "PlayerIAPScheduleDateEncounter");
            });
            Assert.Equal(EnumState.MainMenu, Start.UiState);
            Program.Run("click " + Widgets + "offerWidgets/Widget(Clone)/buttonWidget");
            Assert.Equal(EnumState.IAP_SpecialOffer, Start.UiState);
            Assert.Equal("Garden Offer", Start.Text(Offer + "textTitle"));

            // Bought: its prizes, once; the offer allows one purchase, so its widget goes.
            int coins = Start.Project<PlayerStateData>().coin.Value;
            Paid("click " + Offer + "buttonBuy");
            Assert.Equal(EnumState.MainMenu_Reward, Start.UiState);
            Assert.Equal(coins + 2000, (int)Start.Project<PlayerStateData>().coin.Value);
            Assert.False(Start.Project<PlayerIAPDataMutator>().IsBuyIAPCountValid(Start.Project<BookKeepingLoadData>().iapScheduleLevelData.Single()));
            Assert.Empty(Engine.Find(Widgets + "offerWidgets").GetComponentsInChildren<WidgetLayoutElementViewController>());
        }

        [Fact]
        public void TheDailyDealIsFetchedAtLoginAndADealIsBoughtWithCoins()
        {
            Start.Game(Prod.ENVIRONMENT, 3f, () => ES2.Save(2, "GameLevel"));
            var state = Start.Project<PlayerStateData>();
            int coins = state.coin.Value;
            const string deals = Menu + "DailyDealWindow(Clone)/dailyDealContainer";
            const string deal = deals + "/DailyDealElement(Clone)[1]/";

            Program.Run("click " + Widgets + "widgetDailyDeal/buttonWidget");
            Assert.Equal(EnumState.DailyDeal, Start.UiState);
            var element = Engine.Find(deals).transform.GetChild(1).GetComponent<DailyDealLayoutElementController>();
            int price = int.Parse(element.textCoinPrice.text);
            var boosterType = Start.Project<BookKeepingDailyDealData>().dailyDealResultData.Value.dailyDealData[1].dealData.dailyDealRewardList[0].RewardType;

            // Confirmed, the backend marks it bought; its coins are spent and its boosters shown in the reward window.
            Program.Run("click " + deal + "buttonPurchase");
            Assert.Equal("Are you sure?", Start.Text(Menu + "ModalWindow(Clone)/textMessage"));
            Program.Run("click " + Menu + "ModalWindow(Clone)/buttonYes");
            Engine.Run(0.5f);
            Assert.Equal(EnumState.MainMenu_Reward, Start.UiState);
            Assert.Equal(coins - price, (int)state.coin.Value);
            Assert.Equal(boosterType.ToString(), Engine.Find(Menu + "RewardWindow(Clone)").GetComponentInChildren<DayCompleteRewardViewController>().imageReward.sprite.name);
            Program.Run("click " + Menu + "RewardWindow(Clone)/buttonClaim");
        }
    }
}
