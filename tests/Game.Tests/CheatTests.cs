using Fentaza.Dreamscapes;
using Host;
using UnityEngine.StandIn;
using Xunit;
using Dev = SOLLERIOConstants.Scenes.Developments;

namespace Game.Tests
{
    /// <summary>J48: the tester path starts SRDebugger; a tap on its top-left trigger opens its panel of SROptions'
    /// fields and buttons, and a cheat's button changes the player's data.</summary>
    public class CheatTests
    {
        const string Options = "SRDebugger/Panel/Options/";

        [Fact]
        public void TheDebugPanelsAddCoinButtonAddsTheAmountSetInItsField()
        {
            Start.Game(Dev.APP_SETUP, 0.5f);
            Program.Run("click Canvas/uiSelectAppEnv/buttonDevelopment");
            Engine.Run(1f);
            Program.Run("tap 20 1900");

            // The AddCoin field steps by its [Increment], then the Add Coin button sends it.
            Program.Run("click " + Options + "Default/AddCoin/Up");
            Assert.Equal("AddCoin: 100000", Start.Text(Options + "Default/AddCoin"));
            Program.Run("click " + Options + "Cheat/AddCoinMethod");
            Assert.Equal(101000, (int)Start.Project<PlayerStateData>().coin.Value);
        }
    }
}
