using System;
using System.IO;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.UI;
using Host;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>The new player's first loop from the start's scene table: J08 the intro cutscene, J19 the garden's loadout (J18's booster intro),
    /// J24 the result and the return, J06 the save read back by a restart.</summary>
    public class FirstLoopTests
    {
        static void Boot(string firstScene) => Start.Game(firstScene, 5f);

        [Fact]
        public void NewPlayersPlayShowsTheIntroPagesThenTheGardensFirstDialoguesLeadToLevelOne()
        {
            Boot(Prod.DISCLAIMER);
            Program.Run("click Canvas/disclaimerWindow/okButton");
            Engine.Run(6f);
            Program.Run("click UI/Splash/MainMenuWindow(Clone)/playButton");
            Engine.Run(2f);

            // A tap on the text finishes its typing; Next shows the page's next text, then the next page.
            const string intro = "UI/Splash/IntroCutsceneWindow(Clone)/";
            Program.Run("click " + intro + "textDialogueAnimator/buttonHitArea");
            Assert.Equal("Long ago, this garden was the pride of the whole valley.", Start.Text(intro + "textDialogueAnimator"));
            Program.Run("click " + intro + "buttonNext");
            Engine.Run(1f);
            Assert.StartsWith("Then the", Start.Text(intro + "textDialogueAnimator"));
            Program.Run("click " + intro + "buttonNext");
            Engine.Run(2f);
            Assert.Equal("Story 2", Engine.Find(intro + "storyImage").GetComponent<Image>().sprite.name);
            Program.Run("click " + intro + "buttonNext");
            Engine.Run(2f);
            Assert.Equal("Story 3", Engine.Find(intro + "storyImage").GetComponent<Image>().sprite.name);
            Program.Run("click " + intro + "buttonNext");
            Engine.Run(5f);

            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));
            Assert.False(Start.IsLoaded(Prod.SPLASH) || Start.IsLoaded(Prod.LOADING));
            Assert.Equal(EnvironmentStates.FirstInit, Start.Scene<EnvironmentStateHandler>().CurrentStateEnum);

            // The two opening dialogues (a tap finishes a line's typing, the next one goes on), then level 1 starts.
            for (int tap = 0; tap < 8 && !Start.IsLoaded(Prod.GAMEPLAY); tap++)
            {
                Program.Run("click UI/MainMenu/DialogWindow(Clone)/buttonHitArea");
                Engine.Run(2f);
            }
            Assert.True(Start.IsLoaded(Prod.GAMEPLAY));
            Assert.Equal("Level 1", Start.Scene<LevelData>().LevelName);
        }

        /// <summary>J19 with J18's booster intro: a returning player at level 4 holding no stripe-and-area boosters finds
        /// that booster unlocked at the loadout, where its tutorial asks to pick it; its "+" (J22) offers a pack for coins.</summary>
        [Fact]
        public void GardensPlayOpensTheLoadoutWithTheLevelsGoalsAndThePickedBoosterReachesTheLevel()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () => { ES2.Save(4, "GameLevel"); ES2.Save(2000, "PlayerGameCoin"); });

            Program.Run("click UI/MainMenu/FooterWindow(Clone)/playButton");
            const string loadout = "UI/MainMenu/LoadoutWindow(Clone)/";
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);
            Assert.Equal("Level 4", Start.Text(loadout + "textLevelName"));
            Assert.Equal(new[] { "10", "10" }, Engine.Find(loadout + "goalPanelListContainer").GetComponentsInChildren<GUIPanelGoalIntro>()
                .Select(p => p.textGoal.text));
            Assert.Equal("Boosters help you win: pick this one.", Hint());

            Program.Run("click " + loadout + "boosterStripeArea");
            Assert.Equal("Now play the level!", Hint());
            Assert.Equal(EnumState.MoreHammer, Start.UiState);
            Assert.Equal("1300", Start.Text("UI/MainMenu/MoreHammerWindow(Clone)/textCost"));
            Start.Click("UI/MainMenu/MoreHammerWindow(Clone)/buttonBuy", 0.5f);
            Start.Click("UI/MainMenu/RewardWindow(Clone)/buttonClaim", 0.5f);
            Assert.Equal("3", Start.Text(loadout + "boosterStripeArea/textAmount"));
            Program.Run("click " + loadout + "buttonPlay");
            Engine.Run(5f);

            Assert.True(Start.IsLoaded(Prod.GAMEPLAY));
            Assert.Equal("Level 4", Start.Scene<LevelData>().LevelName);
            Assert.True(Start.Scene<BoosterSystem>().InitBoosterContain(BoosterType.STRIPE_AREA));
            // The level's new piece is explained first; the boosters' bombs are placed as play starts.
            Start.Click("UI/MatchThree/HowToPlayWindow(Clone)/buttonClose", 3f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ExplosiveTile>(), t => t.name.StartsWith("Area"));
            Assert.Equal(new[] { "ENVIRONMENT_BOOSTER_STRIPE_AREA" }, ES2.LoadList<string>("TutorialsDone"));
            Assert.True(ES2.Load<bool>("PlayerGameBoosterUnlock0"));
            Assert.Equal(3, ES2.Load<int>("PlayerGameBooster0"));
        }

        /// <summary>J22: at level 12 the rainbow unlocks at the loadout; with none its "+" offers a pack at the rainbow's price.</summary>
        [Fact]
        public void TheRainbowsPackCostsTheRainbowsPrice()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () => { ES2.Save(12, "GameLevel"); ES2.Save(2000, "PlayerGameCoin"); Start.PastGardenTutorials(); });
            const string loadout = "UI/MainMenu/LoadoutWindow(Clone)/";
            Program.Run("click UI/MainMenu/FooterWindow(Clone)/playButton");
            Program.Run("click " + loadout + "boosterRainbow");
            Assert.Equal(EnumState.MoreHammer, Start.UiState);
            Assert.Equal("1500", Start.Text("UI/MainMenu/MoreHammerWindow(Clone)/textCost"));
            Start.Click("UI/MainMenu/MoreHammerWindow(Clone)/buttonBuy", 0.5f);
            Start.Click("UI/MainMenu/RewardWindow(Clone)/buttonClaim", 0.5f);
            Assert.Equal(500, (int)Start.Project<PlayerStateData>().coin.Value);
            Assert.Equal("3", Start.Text(loadout + "boosterRainbow/textAmount"));
        }

        static string Hint() => Engine.Find("EnvironmentTutorialView").GetComponentInChildren<Text>().text;

        /// <summary>J24: level 1 won, its result, and Continue back to the garden at level 2, saved.</summary>
        [Fact]
        public void WonLevelShowsTheResultAndContinueGoesBackToTheGardenWithTheNextLevelSaved()
        {
            Boot(Prod.GAMEPLAY);
            var player = Start.Project<PlayerStateData>();
            int stars = (int)player.star.Value, coins = (int)player.coin.Value;
            for (int turn = 0; turn < 25 && MatchThreeTests.State == GameState.ON_PLAYER_CHOOSE; turn++)
                MatchThreeTests.Swipe();
            Engine.Run(60f);

            Assert.Equal(GameState.ON_WIN, MatchThreeTests.State);
            Assert.Equal(EnumState.MatchThree_Result, Start.UiState);
            Assert.Equal(2, (int)player.level.Value);
            Assert.Equal(stars + 1, (int)player.star.Value);
            // The sugar rush's coins (counted at its start): its blasts' coins reached the HUD, the result shows them, they are paid.
            int rush = Start.Project<BookKeepingMatchThreeData>().sugarRushCalculatedCoin;
            Assert.True(rush > 0 && int.Parse(Start.Text("CanvasGame/textCollectedCoin")) > 0);
            Assert.Equal(rush.ToString(), Start.Text("UI/MatchThree/ResultWindow(Clone)/textCollectedCoin"));
            Assert.Equal(coins + rush, (int)player.coin.Value);
            // The life the first move took is given back.
            Assert.Equal(5, (int)player.life.Value);

            Program.Run("click UI/MatchThree/ResultWindow(Clone)/buttonBackToEnvironment");
            Engine.Run(5f);
            Assert.True(Start.IsLoaded(Prod.ENVIRONMENT));
            Assert.False(Start.IsLoaded(Prod.GAMEPLAY));
            Assert.Equal(EnvironmentStates.Default, Start.Scene<EnvironmentStateHandler>().CurrentStateEnum);

            // J06: saved, and a restart on that save reads the level, the stars and the coins back.
            Assert.Equal(2, ES2.Load<int>("GameLevel"));
            Start.Game(Prod.ENVIRONMENT, 5f, newDataFolder: false);
            Assert.Equal((stars + 1).ToString(), Start.Text("UI/MainMenu/HeaderWindow(Clone)/labelStar"));
            Assert.Equal((coins + rush).ToString(), Start.Text("UI/MainMenu/HeaderWindow(Clone)/labelCoin"));
            Program.Run("click UI/MainMenu/FooterWindow(Clone)/playButton");
            Assert.Equal("Level 2", Start.Text("UI/MainMenu/LoadoutWindow(Clone)/textLevelName"));
        }
    }
}
