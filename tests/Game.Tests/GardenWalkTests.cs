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

        [Fact]
        public void PinchZoomsTheCameraInAndOutWithinTheGardensLimits()
        {
            Start.Game(Prod.ENVIRONMENT, 5f, () => ES2.Save(2, "GameLevel"));
            Camera camera = Camera.main;
            Assert.Equal(5f, camera.orthographicSize);

            // Fingers three times as far apart: in, down to half the starting size.
            Program.Run("pinch 540 960 200 600");
            Assert.Equal(2.5f, camera.orthographicSize);
            // Eight times closer: out, up to the garden's camera boundaries (-7 to 11 high), the view kept inside them.
            Program.Run("pinch 540 960 800 100");
            Engine.Run(2f);
            Assert.Equal(9f, camera.orthographicSize);
            Assert.Equal(2f, camera.transform.position.y, 2);
        }
    }
}
