// The start's scene table: what a Unity scene would hold, built by name when the scene loads.
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    public static class SceneTable
    {
        /// <summary>Build index 0: a scene holding only StartupLoader.</summary>
        public const string Startup = "00-Startup";

        /// <summary>The scene the startup scene loads in a production build.</summary>
        public const string FirstScene = SOLLERIOConstants.Scenes.Productions.DISCLAIMER;

        public static void RegisterAll(string sceneToLoad)
        {
            Engine.RegisterScene(Startup, () =>
            {
                new GameObject("StartupLoader").AddComponent<StartupLoader>().SceneToLoad = sceneToLoad;
            });
            Scenes.StartScenes.Register();
            Scenes.SplashScene.Register();
            Scenes.EnvironmentScene.Register();
            Scenes.MatchThreeScene.Register();
            Scenes.PeriodicChallengeMenuScene.Register();
            Scenes.MatchThreeScene.RegisterEvent();
            Scenes.ChooseLevelScene.Register();
        }
    }
}
