using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using static Game.Tests.MatchThreeTests;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J23 out of moves (play-on, advice, giving up), J24's lose and quit paths and J22's booster pack offer, in 05 from
    /// the start.</summary>
    public class OutOfMovesTests
    {
        const string OutOfMoves = "UI/MatchThree/OutOfMovesWindow(Clone)/", Loadout = "UI/MatchThree/LoadoutWindow(Clone)/",
            MoreBoosters = "UI/MatchThree/MoreHammerWindow(Clone)/";

        /// <summary>Level 5's moves: its tutorial's two swaps, then the rest spent on little for its goals.</summary>
        static void SpendLevelFivesMoves()
        {
            Drag(1, 2, 0, 2);
            Drag(4, 3, 5, 3);
            for (int turn = 0; turn < 18 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                SwipeOffTheGoals();
            Engine.Run(1f);
        }

        [Fact]
        public void OutOfMovesOffersAFreePlayOnFirstThenOneForCoinsAndGivingUpOffersTheRetry()
        {
            // A returning player at level 5 plays it from the garden.
            Start.LevelFromGarden(5, Start.PastGardenTutorials);
            var player = Start.Project<PlayerStateData>();
            SpendLevelFivesMoves();
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);
            Assert.Equal("+5", Start.Text(OutOfMoves + "textRuleExtender"));
            Assert.Equal("FREE", Start.Text(OutOfMoves + "textCost"));

            int coins = (int)player.coin.Value;
            Program.Run("click " + OutOfMoves + "buttonPlayOn");
            Engine.Run(2f);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
            Assert.Equal(5f, Start.Scene<GameRule>().currentProgress);
            Assert.Equal(coins, (int)player.coin.Value);
            Assert.True((bool)player.playerEverPlayOn.Value);
            // Back while playing gives nothing up.
            Program.Run("key Escape");
            Assert.Equal(EnumState.MatchThree_InGame, Start.UiState);

            // Out of moves again: now the play-on has the first continue's price (Global Settings/Gameplay.json).
            for (int turn = 0; turn < 5 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                SwipeOffTheGoals();
            Engine.Run(1f);
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);
            Assert.Equal("900", Start.Text(OutOfMoves + "textCost"));

            // Giving up (back) costs the life the first move took and offers the retry; back again closes it, to the garden.
            Program.Run("key Escape");
            Engine.Run(1f);
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);
            Assert.Equal(4, (int)player.life.Value);
            Assert.Equal(coins, (int)player.coin.Value);
            Program.Run("key Escape");
            Engine.Run(6f);
            Assert.Equal(Prod.ENVIRONMENT, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>A returning player who has unlocked the stripe-and-area booster (at level 4's loadout) but holds none.</summary>
        [Fact]
        public void TheSecondRetryInARowSuggestsAnUnlockedBoosterBeforeTheLoadout()
        {
            Start.LevelFromGarden(5, Start.PastGardenTutorials);
            SpendLevelFivesMoves();
            Program.Run("click " + OutOfMoves + "buttonClose");
            Engine.Run(1f);
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);

            Program.Run("click " + Loadout + "buttonPlay");
            Engine.Run(6f);
            SpendLevelFivesMoves();
            Assert.Equal(EnumState.MatchThree_OutOfMoves, Start.UiState);
            Program.Run("click " + OutOfMoves + "buttonClose");
            Engine.Run(1f);
            Assert.Equal(EnumState.MatchThree_Advice, Start.UiState);
            Assert.Equal("Start with a stripe and an area bomb: they clear whole rows and blocks.",
                Start.Text("UI/MatchThree/AdviceWindow(Clone)/informationText"));

            // Declining leads on to the retry.
            Program.Run("click UI/MatchThree/AdviceWindow(Clone)/buttonClose");
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);
            Assert.Equal(0, AdviceSystem.loseTimes);

            // J22: with none of the booster its toggle offers a pack for coins; closing goes back to the retry.
            Program.Run("click " + Loadout + "boosterStripeArea");
            Assert.Equal(EnumState.MoreHammer, Start.UiState);
            Assert.Equal("Get 3 Stripe and Area boosters to help you win!", Start.Text(MoreBoosters + "adviceText"));
            Assert.Equal("1300", Start.Text(MoreBoosters + "textCost"));
            Program.Run("click " + MoreBoosters + "buttonClose");
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);
            // The offer's close leaves the retry's own back: it closes it, to the garden.
            Program.Run("key Escape");
            Engine.Run(6f);
            Assert.Equal(Prod.ENVIRONMENT, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void QuittingAfterAMoveAsksFirstAndGivingUpLosesTheLevelWhileQuittingBeforeCostsNothing()
        {
            Start.Game(Prod.GAMEPLAY, 3f);
            var player = Start.Project<PlayerStateData>();
            Swipe();
            Program.Run("click CanvasGame/buttonQuit");
            Assert.Equal(EnumState.MatchThree_Quit, Start.UiState);
            Assert.Equal(GameState.ON_PAUSE, State);
            Program.Run("click UI/MatchThree/QuitWindow(Clone)/buttonClose");
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
            Assert.Equal(1f, Time.timeScale);
            // Back closes it the same way.
            Program.Run("click CanvasGame/buttonQuit");
            Program.Run("key Escape");
            Assert.Equal(EnumState.MatchThree_InGame, Start.UiState);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
            Assert.Equal(1f, Time.timeScale);

            Program.Run("click CanvasGame/buttonQuit");
            Program.Run("click UI/MatchThree/QuitWindow(Clone)/buttonQuit");
            Engine.Run(1f);
            Assert.Equal(GameState.ON_LOSE, State);
            Assert.Equal(EnumState.Generic_Loadout, Start.UiState);
            Assert.Equal(4, (int)player.life.Value);

            // A new try left before its first move goes straight back to the garden, with no life lost.
            Program.Run("click " + Loadout + "buttonPlay");
            Engine.Run(6f);
            Program.Run("click CanvasGame/buttonQuit");
            Engine.Run(6f);
            Assert.Equal(Prod.ENVIRONMENT, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(4, (int)player.life.Value);
        }
    }
}
