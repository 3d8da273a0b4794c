using System.Collections.Generic;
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
    /// <summary>J25: a level's scripted swap tutorial and the how-to-play pages of a new entity, in 05 from the start.</summary>
    public class MatchThreeTutorialTests
    {
        const string HowToPlay = "UI/MatchThree/HowToPlayWindow(Clone)/";

        static CanvasTutorialStep Overlay => Engine.Find("CanvasTutorialStep").GetComponent<CanvasTutorialStep>();

        /// <summary>Where the overlay's see-through masks are, as board cells.</summary>
        static List<Vector2Int> MaskedCells()
        {
            var setting = Start.Scene<MatchThreeSetting>();
            var cells = new List<Vector2Int>();
            foreach (Transform mask in Overlay.transparentMaskContainer)
            {
                Vector2 cell = setting.GetTileGrid(mask.position);
                cells.Add(new Vector2Int(Mathf.RoundToInt(cell.x), Mathf.RoundToInt(cell.y)));
            }
            return cells;
        }

        [Fact]
        public void ALevelsSwapStepsShowInTurnOverTheBoardAndTheTutorialIsPlayedOnce()
        {
            Start.LevelFromGarden(5, Start.PastGardenTutorials);
            int ended = 0;
            Start.Scene<TutorialEndSignal>().Listen(() => ended++);
            Assert.True(Overlay.GetComponent<Canvas>().enabled);
            Assert.Equal(new[] { new Vector2Int(1, 2), new Vector2Int(0, 2), new Vector2Int(0, 1), new Vector2Int(0, 3) }, MaskedCells());

            // Off the script a matching swap plays nothing: only the step's two tiles can be picked.
            Tile offScript = Start.Scene<MatchThreeBoard>()[2][2].tile;
            Drag(2, 2, 3, 2);
            Assert.Same(offScript, Start.Scene<MatchThreeBoard>()[2][2].tile);
            Assert.Equal(20f, Start.Scene<GameRule>().currentProgress);

            Drag(1, 2, 0, 2);
            Assert.Equal(new[] { new Vector2Int(4, 3), new Vector2Int(5, 3), new Vector2Int(5, 2), new Vector2Int(5, 4) }, MaskedCells());
            Assert.False(Start.Project<BookKeepingMatchThreeData>().tutorialEnd);

            Drag(4, 3, 5, 3);
            Assert.False(Overlay.GetComponent<Canvas>().enabled);
            Assert.True(Start.Project<BookKeepingMatchThreeData>().tutorialEnd);
            Assert.Equal(1, ended);
            Assert.True(Start.Project<PlayerDataManager>().IsTutorialClear("Level 5"));

            // Given up (the quit after a move), the retry's Play: the level again, without its tutorial.
            Program.Run("click CanvasGame/buttonQuit");
            Start.Click("UI/MatchThree/QuitWindow(Clone)/buttonQuit", 1f);
            Start.Click("UI/MatchThree/LoadoutWindow(Clone)/buttonPlay", 6f);
            Assert.False(Start.Project<BookKeepingMatchThreeData>().hasLevelTutorial);
            Assert.False(Overlay.GetComponent<Canvas>().enabled);
        }

        /// <summary>At seed 1 the first swap's cascade leaves the second step's tiles without a match: that step is passed
        /// over, the tutorial part ends and the level goes on.</summary>
        [Fact]
        public void ASwapStepThatACascadeHasBrokenIsPassedOverAndTheLevelGoesOn()
        {
            System.Environment.SetEnvironmentVariable("GAME_SEED", "1");
            try
            {
                Start.LevelFromGarden(5, Start.PastGardenTutorials);
                Drag(1, 2, 0, 2);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GAME_SEED", null);
            }
            Assert.False(Overlay.GetComponent<Canvas>().enabled);
            Assert.True(Start.Project<BookKeepingMatchThreeData>().tutorialEnd);
            Assert.True(Start.Project<PlayerDataManager>().IsTutorialClear("Level 5"));
            Assert.True(Engine.Find("CanvasGame/buttonQuit").GetComponent<UnityEngine.UI.Button>().interactable);
            Swipe();
            Assert.Equal(18f, Start.Scene<GameRule>().currentProgress);
        }

        /// <summary>J09, J20: past its two tutorial swaps, level 5 is won by play; its result shows and level 6 is saved.</summary>
        [Fact]
        public void PastItsTutorialSwapsALevelIsWonByPlayAndTheNextLevelIsSaved()
        {
            Start.LevelFromGarden(5, Start.PastGardenTutorials);
            Drag(1, 2, 0, 2);
            Drag(4, 3, 5, 3);
            for (int turn = 0; turn < 18 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                Swipe();
            Engine.Run(60f);
            Assert.Equal(GameState.ON_WIN, State);
            Assert.Equal(EnumState.MatchThree_Result, Start.UiState);
            Assert.Equal(6, ES2.Load<int>("GameLevel"));
        }

        [Fact]
        public void ANewEntitysHowToPlayPageOpensByItselfOnceAndPausesTheLevelWhileOpen()
        {
            Start.LevelFromGarden(4, Start.PastGardenTutorials);
            Assert.Equal(EnumState.MatchThree_HowToPlay, Start.UiState);
            Assert.Equal(GameState.ON_PAUSE, State);
            Assert.Equal("Chocolate", Start.Text(HowToPlay + "tutorialNameText"));
            // The HUD's quit waits for the tutorial part to end: a paused level is not left for a loading that waits on time.
            Program.Run("click CanvasGame/buttonQuit");
            Engine.Run(2f);
            Assert.Equal(EnumState.MatchThree_HowToPlay, Start.UiState);
            Assert.False(Start.IsLoaded(Prod.LOADING));
            Program.Run("click " + HowToPlay + "buttonClose");
            Engine.Run(2f);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);

            // Met before: left before a move, back in the garden, its Play again starts the level at once, and the HUD's "?"
            // shows the page.
            Start.Click("CanvasGame/buttonQuit", 6f);
            Start.PlayFromGarden();
            Assert.Equal(EnumState.MatchThree_InGame, Start.UiState);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
            Program.Run("click CanvasGame/tutorialButton");
            Assert.Equal(EnumState.MatchThree_HowToPlay, Start.UiState);
            Assert.Equal("Match next to the chocolate to clear it. Left alone, it spreads at the end of a turn.",
                Start.Text(HowToPlay + "tutorialDescriptionText"));
        }
    }
}
