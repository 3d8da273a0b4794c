/*
 * Starts the engine at the startup scene and checks that its loader then loads the registered
 * target scene and makes it the active one.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void StartupLoaderLoadsTheSceneItNames()
        {
            Engine.Reset();
            var loaded = new List<string>();
            // Records every loaded scene's name in order, so the startup scene and the scene it
            // loads can both be checked.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
            SceneTable.RegisterAll("Test-Target");
            Engine.RegisterScene("Test-Target", () => { });
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                Engine.Start(SceneTable.Startup);
                Engine.Run(1);
            }
            finally
            {
                // Removed in finally, so a failed run leaves no handler on the static event for
                // later tests.
                SceneManager.sceneLoaded -= onLoaded;
            }
            Assert.Equal(new[] { SceneTable.Startup, "Test-Target" }, loaded);
            Assert.Equal("Test-Target", SceneManager.GetActiveScene().name);
        }
    }
}
