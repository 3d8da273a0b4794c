using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.StandIn;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J27: the coin shop opened from the garden's header, and from a level's not-enough-coins path; buying a package
    /// through the store stand-in.</summary>
    public class ShopTests
    {
        const string Menu = "UI/MainMenu/";
        const string Item = Menu + "IAPShopWindow(Clone)/standardItemParent/IAPShopItem(Clone)";

        [Fact]
        public void AnUnpaidPurchaseFailsCleanlyAndAPaidOneGrantsThePackagesCoins()
        {
            Start.Game(Prod.ENVIRONMENT, 3f);
            UIModel ui = Start.Scene<UIModel>();
            int bought = 0;
            Start.Project<IAPSuccessSignal>().Listen(_ => bought++);

            Program.Run("click " + Menu + "HeaderWindow(Clone)/buttonAddCoin");
            Assert.Equal(EnumState.IAP_Shop, ui.activeState.Name);
            Assert.Equal("$4.99", Start.Text(Item + "/textPrice"));

            // The store answers unpaid: the notice shows, nothing is granted, and its button goes back to the shop.
            Program.Run("click " + Item);
            Engine.Run(0.5f);
            Assert.Equal("The purchase could not be completed.", Start.Text(Menu + "ModalWindow(Clone)/textMessage"));
            Assert.Equal("1000", Start.Text(Menu + "HeaderWindow(Clone)/labelCoin"));
            Assert.Equal(0, bought);
            Program.Run("click " + Menu + "ModalWindow(Clone)/buttonYes");
            Assert.Equal(EnumState.IAP_Shop, ui.activeState.Name);

            // Paid, the same purchase grants the package's 500 coins once and shows the reward window.
            Store.Paid = true;
            try
            {
                Program.Run("click " + Item);
                Engine.Run(0.5f);
            }
            finally
            {
                Store.Paid = false;
            }
            Assert.Equal("1500", Start.Text(Menu + "HeaderWindow(Clone)/labelCoin"));
            Assert.Equal(1, bought);
            Assert.Equal(EnumState.MainMenu_Reward, ui.activeState.Name);
        }

        /// <summary>In a level (10, whose garden unlocks the hammer), too few coins for a pack of shovels open the shop over the offer; its unpaid purchase shows
        /// the notice there, and closing both goes back to the level.</summary>
        [Fact]
        public void TooFewCoinsInALevelOpenItsShopWhereAnUnpaidPurchaseFailsCleanly()
        {
            Start.LevelFromGarden(10, () => ES2.Save(500, "PlayerGameCoin"));
            const string level = "UI/MatchThree/", shop = level + "IAPShopWindow(Clone)/";
            Program.Run("click CanvasGame/toggleHammer");
            Program.Run("click " + level + "MoreHammerWindow(Clone)/buttonBuy");
            Assert.Equal(EnumState.IAP_Shop, Start.UiState);
            Assert.Equal("$4.99", Start.Text(shop + "standardItemParent/IAPShopItem(Clone)/textPrice"));

            Start.Click(shop + "standardItemParent/IAPShopItem(Clone)", 0.5f);
            Assert.Equal("The purchase could not be completed.", Start.Text(level + "ModalWindow(Clone)/textMessage"));
            Program.Run("click " + level + "ModalWindow(Clone)/buttonYes");
            Program.Run("click " + shop + "buttonClose");
            Assert.Equal(EnumState.MoreHammer, Start.UiState);
            Program.Run("click " + level + "MoreHammerWindow(Clone)/buttonClose");
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, MatchThreeTests.State);
            Assert.Equal(500, (int)Start.Project<PlayerStateData>().coin.Value);
        }
    }
}
