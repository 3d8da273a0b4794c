using System;
using System.IO;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.UI;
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

        /// <summary>A returning player wins level 15 from the garden's loadout: back at 16 (the rate-us level), the queue
        /// shows the rate-us window after the quest window; rating opens the store page and is remembered.</summary>
        [Fact]
        public void AWinUpToTheRateUsLevelShowsTheRateUsWindowAndRatingOpensTheStoreAndIsRemembered()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () => ES2.Save(15, "GameLevel"));
            const string menu = "UI/MainMenu/";
            Start.Click(menu + "FooterWindow(Clone)/playButton", 1f);
            Start.Click(menu + "LoadoutWindow(Clone)/buttonPlay", 8f);
            Assert.Equal("Level 15", Start.Scene<LevelData>().LevelName);
            for (int turn = 0; turn < 22 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            // The moves left become explosives that go off one by one (sugar rush) before the win.
            for (int second = 0; second < 120 && MatchThreeTests.State != GameState.ON_WIN; second++)
                Engine.Run(1f);
            Assert.Equal(GameState.ON_WIN, MatchThreeTests.State);
            Start.Click("UI/MatchThree/ResultWindow(Clone)/buttonBackToEnvironment", 8f);
            Start.Click(menu + "QuestWindow(Clone)/buttonClose", 1f);
            Assert.Equal(EnumState.MainMenu_RateUs, Start.UiState);

            var printed = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(printed);
            try { Start.Click(menu + "RateUsWindow(Clone)/buttonRate", 1f); }
            finally { Console.SetOut(console); }
            Assert.Contains("[Application] OpenURL market://details?id=", printed.ToString());
            Assert.Equal(EnumState.MainMenu, Start.UiState);
            Assert.True(ES2.Load<bool>("EverRateUs"));
        }
    }
}
