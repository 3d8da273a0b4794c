using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Game.Tests
{
    /// <summary>J10: walking around the garden (04-Environment) from the start's scene table.</summary>
    public class GardenWalkTests
    {
        [Fact]
        public void TapAcrossTheFenceWalksThePlayerAroundItToThePointAndTheFairyFollows()
        {
            // A returning player (level 2, saved) starts in the garden's free roam.
            Start.Game(Prod.ENVIRONMENT, 5f, () => ES2.Save(2, "GameLevel"));
            Transform player = Engine.Find("Player").transform, fairy = Engine.Find("Fairy").transform;
            GameObject fence = Engine.Find("Environment/Fence");
            var fenceRect = new Rect((Vector2)fence.transform.position - fence.GetComponent<BoxCollider2D>().size / 2, fence.GetComponent<BoxCollider2D>().size);
            Vector2 start = player.position;
            Vector2 target = Camera.main.ScreenToWorldPoint(new Vector3(600, 200));
            // The straight way crosses the fence.
            Assert.True(start.y > fenceRect.yMax && target.y < fenceRect.yMin && Mathf.Abs(target.x) < fenceRect.xMax);

            Program.Run("tap 600 200");
            var walk = new List<Vector2>();
            for (int frame = 0; frame < 150; frame++)
            {
                Engine.Step();
                walk.Add(player.position);
            }

            Assert.True(Vector2.Distance(target, player.position) < 0.01f);
            Assert.DoesNotContain(walk, p => fenceRect.Contains(p));
            Assert.Contains(walk, p => Mathf.Abs(p.x) > fenceRect.xMax);
            Assert.True(Vector2.Distance(fairy.position, player.position) < 2f);
        }

        /// <summary>The hub's HUD stands at the screen's edges: the open middle takes the player's drags and taps.</summary>
        [Fact]
        public void ADragFromTheScreensCentrePansTheCameraAndATapThereWalksThePlayerToIt()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () => ES2.Save(2, "GameLevel"));
            Transform camera = Camera.main.transform, player = Engine.Find("Player").transform;
            Program.Run("drag 540 960 300 700");
            Engine.Run(1f);
            Vector2 centre = camera.position;
            Assert.True(centre.magnitude > 1f);

            Program.Run("tap 540 960");
            Engine.Run(5f);
            Assert.True(Vector2.Distance(centre, player.position) < 0.01f);
        }

        [Fact]
        public void PinchZoomsTheCameraButNotWhileTheEditOrDecorateWindowShows()
        {
            // A returning player (level 2) who has decorated the bench: the edit mode offers it again.
            Start.Game(Prod.ENVIRONMENT, 5f, () =>
            {
                ES2.Save(2, "GameLevel");
                ES2.Save(new List<string> { "A01-D01-01" }, "PlayerGameQuestFinished");
                ES2.Save(new List<string> { "A01-D01-02" }, "PlayerGameQuestActive");
            });
            const string menu = "UI/MainMenu/";
            Camera camera = Camera.main;
            float Pinch()
            {
                Program.Run("pinch 540 960 200 600");
                return camera.orthographicSize;
            }

            Start.Click(menu + "FooterWindow(Clone)/editButton", 1f);
            Assert.Equal(5f, Pinch());
            Start.Click("DecorateEditButtons(Clone)/A01-D01-01/button", 2f);
            Assert.Equal(5f, Pinch());
            Start.Click(menu + "DecorateWindow(Clone)/buttonCancel", 1f);
            Assert.Equal(5f, Pinch());
            // Back in the garden: fingers three times as far apart zoom in, down to half the size.
            Start.Click(menu + "EditModeWindow(Clone)/backButton", 1f);
            Assert.Equal(2.5f, Pinch());
        }
    }
}
