// 04's Slate cutscenes: the SlateCutsceneManager (it plays what it loads in SlateCutsceneManager/CutsceneContainer) and
// the cutscene prefabs it loads from Resources by quest and type, Cutscene/Area NN/Day NN/Cutscene_<questId>-<type>
// (0 before decorating, 1 after). The first quest's: the camera goes to Amelia, then to the bench, before the decorate
// window; after the choice it looks at the new bench closer up. Each holds a skip button,
// Cutscene_<...>/ConversationCinematic-Window/Tweenable/buttonSkip.
using Fentaza.Dreamscapes.Cinematics.Manager;
using Slate;
using Slate.ActionClips;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        static void Cutscenes()
        {
            Build.Object<SlateCutsceneManager>("SlateCutsceneManager", null, m => m.cutsceneContainer = Build.Child(m.transform, "CutsceneContainer"));
            Cutscene("A01-D01-01", CutsceneType.PreDecorate, 2f, "Cutscene_NewTask", ("Amelia(Clone)", 0f, 1f), ("Bench", 1f, 2f));
            Cutscene("A01-D01-01", CutsceneType.PostDecorate, 1.5f, "Cutscene_Decorated", ("Bench", 0f, 1.5f));
        }

        /// <summary>A cutscene prefab: its camera (the group ActorSetter gives the MainCamera) follows each (object, from,
        /// to) and zooms in while it plays after decorating; the sound plays at its start.</summary>
        static void Cutscene(string questId, CutsceneType type, float length, string sound, params (string target, float from, float to)[] shots)
        {
            string[] parts = questId.Split('-');
            string name = "Cutscene_" + questId + "-" + (int)type;
            Engine.RegisterPrefab("Cutscene/Area " + parts[0].Substring(1) + "/Day " + parts[1].Substring(1) + "/" + name, () =>
            {
                var cutscene = new GameObject(name).AddComponent<Cutscene>();
                cutscene.length = length;
                cutscene.cutsceneType = type;
                cutscene.isAutoPlay = type == CutsceneType.PreDecorate;
                // The Canvas turns the window's Transform into a RectTransform: its children go under that one.
                var window = Build.Child(cutscene.transform, "ConversationCinematic-Window").gameObject.AddComponent<Canvas>().transform;
                GameObject skip = Button(Build.Child(window, "Tweenable"), "buttonSkip");
                skip.AddComponent<SkipCutsceneButtonHandler>();
                Build.Child(cutscene.transform, "ActorSetter").gameObject.AddComponent<ActorSetter>();

                var camera = cutscene.AddGroup<ActorGroup>(null);
                camera.gameObject.name = "MainCamera";
                var track = camera.AddTrack<IsometricCameraTrack>();
                foreach (var shot in shots)
                {
                    var follow = track.AddAction<CameraFollowClip>(shot.from);
                    follow.length = shot.to - shot.from;
                    Set(follow, "TargetObjectName", shot.target);
                }
                if (type == CutsceneType.PostDecorate)
                {
                    var zoom = track.AddAction<CameraZoomClip>(0f);
                    zoom.ZoomValue = 4f;
                    zoom.length = length - 0.5f;
                    var back = track.AddAction<CameraZoomClip>(length - 0.5f);
                    back.ZoomValue = 5f;
                    back.length = 0.5f;
                }
                cutscene.AddGroup<DirectorGroup>(null).AddTrack<DirectorActionTrack>().AddAction<SOLLERIOAudioClip>(0f).audioName = sound;
                return cutscene.gameObject;
            });
        }
    }
}
