using System;
using System.IO;
using Fentaza.Dreamscapes;
using Host;
using UnityEngine.StandIn;
using Xunit;
using Dev = SOLLERIOConstants.Scenes.Developments;

namespace Game.Tests
{
    /// <summary>J48: the tester path starts the debug panel's cheats, and SROptions' buttons change the player's data.</summary>
    public class CheatTests
    {
        [Fact]
        public void TesterCheatsAddCoinsAndDustAndSetTheLevel()
        {
            Start.Game(Dev.APP_SETUP, 0.5f);
            Program.Run("click Canvas/uiSelectAppEnv/buttonDevelopment");
            Engine.Run(1f);

            // The panel's number fields, then its buttons.
            SROptions options = SROptions.Current;
            options.AddCoin = 500;
            options.AddDust = 3;
            options.Level = 12;
            options.AddCoinMethod();
            options.AddDustMethod();
            options.SetLevel();

            var state = Start.Project<PlayerStateData>();
            Assert.Equal(1500, (int)state.coin.Value);
            Assert.Equal(3, (int)state.star.Value);
            Assert.Equal(12, (int)state.level.Value);
        }
    }
}
