using System;
using System.Collections.Generic;
using System.IO;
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
        static void Boot(string firstScene) => Start.Game(firstScene, 3f);

        static void PlayLevel(int level)
        {
            MatchThreeScene.Play(level);
            Engine.Run(3f);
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
            Boot(Prod.GAMEPLAY);
            // A new player meets the chocolate here: its how-to-play page comes first.
            MatchThreeScene.Play(4);
            Engine.Run(3f);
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

        [Fact]
        public void TheHammerFromTheHudClearsTheTileItIsUsedOn()
        {
            Boot(Prod.GAMEPLAY);
            var boosters = Start.Project<PlayerBoosterDataMutator>();
            boosters.SetShovelUnlocked(true);
            boosters.SetShovel(1);
            PlayLevel(1);

            Tile target = Start.Scene<MatchThreeBoard>()[2][3].tile;
            var cleared = new List<Tile>();
            Start.Scene<TileDespawnedSignal>().Listen((tile, despawner) => cleared.Add(tile));
            Program.Run("click CanvasGame/toggleHammer");
            Vector2 cell = MatchThreeScene.CellOnScreen(2, 3);
            Program.Run(FormattableString.Invariant($"tap {cell.x} {cell.y}"));
            Engine.Run(0.5f);
            RunUntilPlayerChooses();

            Assert.Equal(new[] { target }, cleared.GetRange(0, 1));
            Assert.Equal(0, boosters.GetBoosterAmount(BoosterType.SHOVEL));
            Assert.Equal(20f, Start.Scene<GameRule>().currentProgress);
        }

        [Fact]
        public void TheDebugLevelSelectLoadsTheChosenLevelIntoTheMatchThreeScene()
        {
            Boot(Dev.CHOOSE_LEVEL);
            Program.Run("click CanvasMainMenu/buttonPlay");
            Engine.Run(2f);
            // The page lists the level files by name (Level 1, Level 11, ...).
            string chosen = Engine.Find("CanvasChooseLevel/buttonLevelParent").transform.GetChild(1).GetComponentInChildren<UnityEngine.UI.Text>().text;

            Program.Run("click CanvasChooseLevel/buttonLevelParent/ButtonChooseLevel(Clone)[1]");
            Program.Run("click CanvasLoadout/panelLoadout/buttonPlay");
            Engine.Run(3f);

            Assert.Equal(Prod.GAMEPLAY, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(chosen, Start.Scene<LevelData>().LevelName);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);
        }
    }
}
