using System;
using System.IO;
using Fentaza.Dreamscapes.Environment;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J09: entering the garden hub (04-Environment) from the start's scene table.</summary>
    public class EnvironmentTests
    {
        static void Boot() => Start.Game(Prod.ENVIRONMENT, 5f);

        [Fact]
        public void NewPlayerEntersTheHubWithHeaderFooterAndTheOpeningDialogueFirst()
        {
            Boot();
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));

            const string menu = "UI/MainMenu/";
            Assert.Equal("1000", Start.Text(menu + "HeaderWindow(Clone)/labelCoin"));
            Assert.Equal("0", Start.Text(menu + "HeaderWindow(Clone)/labelStar"));
            Assert.Equal("5", Start.Text(menu + "HeaderWindow(Clone)/labelLife"));
            Assert.NotNull(Engine.Find(menu + "FooterWindow(Clone)/playButton").GetComponent<Button>());

            // The queue's first entry for a player at level 1 is the opening conversation.
            Assert.Equal(EnvironmentStates.FirstInit, Start.Scene<EnvironmentStateHandler>().CurrentStateEnum);
            Assert.Equal("Welcome to the garden! It has been waiting for you.", Start.Text(menu + "DialogWindow(Clone)/textDialogue"));

            // The garden: both areas, the second still locked; the player, the fairy and Amelia stand in it.
            var areas = Start.Scene<AreasManager>().Areas;
            Assert.Equal(2, areas.Count);
            Assert.True(areas[0].IsRevealed);
            Assert.False(areas[1].IsRevealed);
            Assert.NotNull(Engine.Find("Player"));
            Assert.NotNull(Engine.Find("Fairy"));
            Assert.True(Engine.Find("Amelia(Clone)").activeInHierarchy);
        }
    }
}
