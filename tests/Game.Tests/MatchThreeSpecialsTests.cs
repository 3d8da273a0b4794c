using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;
using static Game.Tests.MatchThreeTests;
using Dev = SOLLERIOConstants.Scenes.Developments;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J21 special entities, J22 in-game boosters, J26 the debug level select: from the start's scene table.</summary>
    public class MatchThreeSpecialsTests
    {
        const string LevelSelect = "tap 1020 1860";

        /// <summary>A tester's run (App-Dev-Setup, development): the debug button opens Choose Level, whose Play lists the levels.</summary>
        static void OpenChooseLevel()
        {
            Start.Game(Dev.APP_SETUP, 3f);
            Start.Click("Canvas/uiSelectAppEnv/buttonDevelopment", 2f);
            Program.Run(LevelSelect);
            Engine.Run(3f);
            Start.Click("CanvasMainMenu/buttonPlay", 2f);
        }

        /// <summary>The built-in level of that number, a special level a tester reaches: chosen in Choose Level, its loadout's Play.</summary>
        static void PlayLevel(int level)
        {
            OpenChooseLevel();
            // Listed by name (Level 1, Level 10, ...), ten a page: levels 4 to 9 are on the second.
            Start.Click("CanvasChooseLevel/buttonNext", 1f);
            Transform list = Engine.Find("CanvasChooseLevel/buttonLevelParent").transform;
            int index = Enumerable.Range(0, list.childCount).First(i => list.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>(true).text == "Level " + level);
            Program.Run($"click CanvasChooseLevel/buttonLevelParent/ButtonChooseLevel(Clone)[{index}]");
            Start.Click("CanvasLoadout/panelLoadout/buttonPlay", 3f);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
        }

        static void RunUntilPlayerChooses()
        {
            for (int frame = 0; frame < 900 && State != GameState.ON_PLAYER_CHOOSE; frame++)
                Engine.Step();
        }

        static List<Vector2Int> Chocolates()
        {
            var cells = new List<Vector2Int>();
            Start.Scene<MatchThreeBoard>().ExecuteActionOnAllTile(t => { if (t is ChocolateTile) cells.Add(new Vector2Int(t.column, t.row)); });
            return cells;
        }

        [Fact]
        public void ChocolateSpreadsIntoANeighbourAtTheEndOfATurn()
        {
            // A player at level 4 meets the chocolate there: its how-to-play page comes first.
            Start.LevelFromGarden(4);
            Program.Run("click UI/MatchThree/HowToPlayWindow(Clone)/buttonClose");
            RunUntilPlayerChooses();
            Assert.Equal(new[] { new Vector2Int(0, 5) }, Chocolates());

            // A match far from the chocolate (bottom right): the turn ends with the special end of turn.
            Drag(5, 4, 5, 5);
            RunUntilPlayerChooses();

            List<Vector2Int> chocolates = Chocolates();
            Assert.Equal(2, chocolates.Count);
            Assert.Contains(new Vector2Int(0, 5), chocolates);
            Assert.True(chocolates.Contains(new Vector2Int(0, 4)) || chocolates.Contains(new Vector2Int(1, 5)), "the chocolate spreads into a neighbour");
        }

        /// <summary>The built-in level of that number played, and its board.</summary>
        static MatchThreeBoard PlayBoard(int level)
        {
            PlayLevel(level);
            return Start.Scene<MatchThreeBoard>();
        }

        static Vector2Int Cell(Tile tile) => new Vector2Int(tile.column, tile.row);

        static void AssertGoalsMet() =>
            Assert.All(Start.Scene<BookKeepingMatchThreeData>().goalProgresses, goal => Assert.True(goal.IsCompleted, goal.goal.dataTarget.name));

        [Fact]
        public void TheHopplerHopsBetweenCakesAndLeavesByTheWayOutWhenItsCakeIsCleared()
        {
            PlayLevel(6);
            Hoppler hoppler = UnityEngine.Object.FindObjectOfType<Hoppler>();
            Assert.Equal(new Vector2Int(1, 4), Cell(hoppler.currentLayeredCake));

            // A match at the top: at the end of the turn the hoppler flies to the other cake.
            Drag(4, 0, 4, 1);
            Assert.Equal(new Vector2Int(3, 4), Cell(hoppler.currentLayeredCake));

            // A match between the two cakes: each gives its cherry, the hoppler's turns into the hoppler tile, which falls
            // into the way-out below it and is collected.
            Drag(2, 2, 2, 3);
            Assert.True(hoppler == null);
            AssertGoalsMet();
        }

        [Fact]
        public void TheCloverFallsIntoItsReceiverTheSwitcherRecoloursAndTheGnomeIsFreedFromItsGrass()
        {
            MatchThreeBoard board = PlayBoard(7);
            Tile switched = board[4][1].tile;
            string colour = switched.tileData.dataName;

            // A match under the clover: it falls onto its receiver and is taken in; at the end of the turn the colour
            // switcher gives its tile another colour.
            Drag(2, 6, 3, 6);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<CloverTile>());
            // The tile that fell onto the receiver while it took the clover in keeps its cell (one tile a cell).
            Assert.All(UnityEngine.Object.FindObjectsOfType<Tile>(), tile => Assert.Same(tile, board[tile.column][tile.row].tile));
            Assert.Same(switched, board[4][1].tile);
            Assert.NotEqual(colour, switched.tileData.dataName);

            // A match over the gnome's two grass cells frees it.
            Drag(5, 4, 5, 5);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Gnome>());
            AssertGoalsMet();
        }

        [Fact]
        public void TheWaterStreamCarriesItsTilesAndLotusesOneCellOnEachTurn()
        {
            MatchThreeBoard board = PlayBoard(8);
            var loop = new[] { board[4][4], board[5][4], board[5][5], board[4][5] };
            Tile[] tiles = Array.ConvertAll(loop, grid => grid.tile);
            GridDecoration lotus = board[4][4].gridDecorationList[0];

            // Two turns played on the left: each moves every tile (and the lotus) one cell round the stream.
            Drag(1, 0, 1, 1);
            for (int i = 0; i < 4; i++)
                Assert.Same(tiles[i], loop[(i + 1) % 4].tile);
            Assert.Contains(lotus, board[5][4].gridDecorationList);
            Drag(0, 5, 1, 5);
            for (int i = 0; i < 4; i++)
                Assert.Same(tiles[i], loop[(i + 2) % 4].tile);
            Assert.Contains(lotus, board[5][5].gridDecorationList);
        }

        [Fact]
        public void TheBombBlockerStopsAStripeAndTheTeleporterFeedsItsExitColumn()
        {
            MatchThreeBoard board = PlayBoard(9);
            Tile[] belowBlocker = { board[3][5].tile, board[3][6].tile };
            Tile teleported = board[0][6].tile;

            // The striped bomb goes off down its column; the blocker stops it, the tiles below it stay.
            Drag(3, 1, 3, 0);
            Assert.IsType<BombBlockerTile>(board[3][4].tile);
            Assert.Equal(belowBlocker, new[] { board[3][5].tile, board[3][6].tile });

            // A match at the bottom of the right column: its top cell is fed from the teleporter's entry, bottom left.
            Drag(4, 6, 5, 6);
            Assert.Equal(5, teleported.column);
        }

        /// <summary>A returning player at level 10, where the garden unlocks the hammer, with no shovels buys a pack for
        /// coins in that level, then uses one.</summary>
        [Fact]
        public void TheHammerFromTheHudClearsTheTileItIsUsedOn()
        {
            Start.LevelFromGarden(10);
            var shovels = Start.Project<PlayerBoosterData>().shovel;
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);

            const string more = "UI/MatchThree/MoreHammerWindow(Clone)/";
            Program.Run("click CanvasGame/toggleHammer");
            Assert.Equal(GameState.ON_PAUSE, State);
            Assert.Equal("Get 3 Shovel boosters to help you win!", Start.Text(more + "adviceText"));
            Assert.Equal("900", Start.Text(more + "textCost"));
            Start.Click(more + "buttonBuy", 0.5f);
            Assert.Equal(3, (int)shovels.Value);
            Assert.Equal(100, (int)Start.Project<PlayerStateData>().coin.Value);
            Start.Click("UI/MatchThree/RewardWindow(Clone)/buttonClaim", 0.5f);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);

            Tile target = Start.Scene<MatchThreeBoard>()[2][3].tile;
            var cleared = new List<Tile>();
            Start.Scene<TileDespawnedSignal>().Listen((tile, despawner) => cleared.Add(tile));
            Program.Run("click CanvasGame/toggleHammer");
            Vector2 cell = MatchThreeScene.CellOnScreen(2, 3);
            Program.Run(FormattableString.Invariant($"tap {cell.x} {cell.y}"));
            Engine.Run(0.5f);
            RunUntilPlayerChooses();

            Assert.Equal(new[] { target }, cleared.GetRange(0, 1));
            Assert.Equal(2, (int)shovels.Value);
            Assert.Equal(20f, Start.Scene<GameRule>().currentProgress);
        }

        /// <summary>In a tester's run (App-Dev-Setup, the debugger on) the debug button, in the screen's top-right corner (out of
        /// the play area), opens Choose Level; after Back the menu's Play opens the level list again, and the button opens the
        /// scene again, straight at the level list.</summary>
        [Fact]
        public void TheDebugLevelSelectLoadsTheChosenLevelIntoTheMatchThreeScene()
        {
            OpenChooseLevel();
            // The page lists the level files by name (Level 1, Level 11, ...).
            string chosen = Engine.Find("CanvasChooseLevel/buttonLevelParent").transform.GetChild(1).GetComponentInChildren<UnityEngine.UI.Text>().text;
            Start.Click("CanvasChooseLevel/buttonBack", 3f);
            Start.Click("CanvasMainMenu/buttonPlay", 2f);
            Assert.True(Engine.Find("CanvasChooseLevel").GetComponent<Canvas>().enabled);
            Program.Run(LevelSelect);
            Engine.Run(3f);
            Assert.True(Engine.Find("CanvasChooseLevel").GetComponent<Canvas>().enabled);

            // The legacy loadout: a booster the player has none of is bought as a pack, then picked.
            Program.Run("click CanvasChooseLevel/buttonLevelParent/ButtonChooseLevel(Clone)[1]");
            Program.Run("click CanvasLoadout/panelLoadout/Rainbow");
            Program.Run("click CanvasLoadout/panelNotEnoughBooster/buttonBuy");
            Assert.Equal("3", Start.Text("CanvasLoadout/panelLoadout/Rainbow/textAmount"));
            Program.Run("click CanvasLoadout/panelLoadout/Rainbow");
            Program.Run("click CanvasLoadout/panelLoadout/buttonPlay");
            Engine.Run(3f);

            Assert.Equal(Prod.GAMEPLAY, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(chosen, Start.Scene<LevelData>().LevelName);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ExplosiveTile>(), t => t.name.StartsWith("Rainbow"));
        }
    }
}
