using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J20: a level played from the start's scene table with the player's swipes.</summary>
    public class MatchThreeTests
    {
        internal static GameState State => Start.Scene<GameController>().currentGameState;

        [Fact]
        public void LevelOneIsHandedToTheSceneAndPlayedWithSwipesUntilItEnds()
        {
            // Loaded by name, the scene hands level 1 on as the loadout does (SceneLoaderWrapper.LoadGameplay).
            Start.Game(Prod.GAMEPLAY, 3f);

            // The LevelData LoadGameplay hands on reaches MatchThreeSettingInstaller, which binds it and its rule.
            LevelData level = Start.Scene<LevelData>();
            Assert.Equal("Level 1", level.LevelName);
            Assert.Same(level, Start.Scene<MatchThreeSetting>().levelData);
            GameRule moves = Start.Scene<GameRule>();
            Assert.IsType<MoveLimitRule>(moves);
            Assert.Equal(GameState.ON_PLAYER_CHOOSE, State);

            int cleared = 0, goalPieces = 0;
            var goals = Start.Scene<BookKeepingMatchThreeData>().goalProgresses;
            Start.Scene<DiContainer>().ResolveId<GoalObjectSignal>("GoalObjectDespawned").Listen(piece =>
            {
                cleared++;
                if (goals.Exists(goal => goal.IsGoalObjectEqual(piece))) goalPieces++;
            });
            Swipe();
            Assert.True(cleared >= 3, "a match clears at least three tiles");
            // Each cleared goal piece counts once towards its goal.
            Assert.Equal(goalPieces, goals.Sum(goal => goal.progress));
            Assert.Equal(19f, moves.currentProgress);
            Assert.Equal("19", Start.Text("CanvasGame/textRuleLimit"));
            // Each cleared goal piece pops and flies to its HUD panel, which counts it on arrival.
            Engine.Run(1f);
            var panels = Engine.Find("CanvasGame/goalListParent").GetComponentsInChildren<GUIPanelGoal>();
            Assert.Contains(panels, p => p.textProgress.text != "10");
            foreach (GUIPanelGoal panel in panels)
                Assert.Equal((panel.goalProgress.Target - panel.goalProgress.progress).ToString(), panel.textProgress.text);

            for (int turn = 0; turn < 20 && State == GameState.ON_PLAYER_CHOOSE; turn++)
                Swipe();
            // Won: the sugar rush's blasts play out; the pops that arrived and the cells' glows are back in their pool, off.
            Engine.Run(60f);
            Assert.Equal(GameState.ON_WIN, State);
            // The rush played out, the HUD's coin count shows the coins the level pays, as the result does.
            Assert.Equal(Start.Text("UI/MatchThree/ResultWindow(Clone)/textCollectedCoin"), Start.Text("CanvasGame/textCollectedCoin"));
            Assert.DoesNotContain(Engine.Find("DynamicPoolExplosion").GetComponentsInChildren<Transform>(),
                t => t.name == "GoalPop(Clone)" || t.name == "GridGlow(Clone)");
        }

        /// <summary>A square of four makes a flying bomb; set off, its rocket flies to a target cell and clears it.</summary>
        [Fact]
        public void ASquareOfFourMakesAFlyingBombWhoseRocketClearsATarget()
        {
            Start.Game(Prod.GAMEPLAY, 3f);
            // Level 1's reds at (3,3), (4,3), (3,4) and the one swapped into (4,4).
            Drag(5, 4, 4, 4);
            var bomb = (ExplosiveTile)Start.Scene<MatchThreeBoard>()[4][4].tile;
            Assert.Equal(ExplosiveType.FLYING, bomb.ExplosiveData.explosiveType);

            TileEntityData rocket = bomb.ExplosiveEntityData;
            var hit = new List<Tile>();
            Start.Scene<TileDespawnedSignal>().Listen((tile, despawner) => { if (despawner == rocket && tile != bomb) hit.Add(tile); });
            Drag(4, 4, 4, 5);
            Assert.Single(hit);
            Assert.Equal(18f, Start.Scene<GameRule>().currentProgress);
        }

        /// <summary>Swipes the best swap the board offers, from one tile's screen point to the other's, then runs until the
        /// board has settled.</summary>
        internal static void Swipe()
        {
            SwapTilePair pair = Start.Scene<SolutionCheckerSystem>().GetBestSwapTile(false);
            Drag(pair.tile1.column, pair.tile1.row, pair.tile2.column, pair.tile2.row);
        }

        /// <summary>The swipe that does least for the goals: the smallest match, of tiles they do not ask for and holding no
        /// bomb if the board has one, bombs not swapped: moves spent on little.</summary>
        internal static void SwipeOffTheGoals()
        {
            var goals = Start.Scene<BookKeepingMatchThreeData>().goalProgresses.Select(g => g.goal.dataTarget.name).ToList();
            Tile tile = null, pair = null;
            int best = int.MaxValue;
            Start.Scene<MatchThreeBoard>().ExecuteActionOnAllTile(t =>
            {
                foreach (NeighbourDirection direction in new[] { NeighbourDirection.TOP, NeighbourDirection.BOTTOM, NeighbourDirection.LEFT, NeighbourDirection.RIGHT })
                {
                    Tile other = t.IsExplosive || !t.IsMoveable() ? null : t.GetNeighbourTile(direction);
                    Solution match = other == null || other.IsExplosive || !other.IsMoveable() ? null : t.GetSwapSolutionForDirection(direction);
                    if (match == null || match.Count == 0)
                        continue;
                    int score = (match.Any(m => goals.Contains(m.tileData.dataName)) ? 100 : 0) + (match.Any(m => m.IsExplosive) ? 50 : 0) + match.Count;
                    if (score < best)
                        (tile, pair, best) = (t, other, score);
                }
            });
            if (tile == null)
                Swipe();
            else
                Drag(tile.column, tile.row, pair.column, pair.row);
        }

        /// <summary>Drags from one cell's screen point to the other's, then runs until the board has settled (the player
        /// chooses again, or the level is lost).</summary>
        internal static void Drag(int column1, int row1, int column2, int row2)
        {
            Vector2 from = MatchThreeScene.CellOnScreen(column1, row1), to = MatchThreeScene.CellOnScreen(column2, row2);
            Program.Run(FormattableString.Invariant($"drag {from.x} {from.y} {to.x} {to.y}"));
            for (int frame = 0; frame < 900 && State != GameState.ON_PLAYER_CHOOSE && State != GameState.ON_LOSE; frame++)
                Engine.Step();
        }
    }
}
