/*
 * Defines a Timeline track whose clips add a Transform to, or remove it from, the 2D camera's
 * target list. When the track builds its mixer, it first gives each clip asset its own
 * TimelineClip. Each asset then copies that reference, plus the resolved Transform, into the
 * behaviour it creates, so the mixer can read clip start times.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Com.LuisPedroFonseca.ProCamera2D;

[TrackColor(1, 0, 0.3403339f)]
[TrackClipType(typeof(PC2DAddOrRemoveCameraTargetClip))]
public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // Clip references are set here so that CreatePlayable, which copies them into each
        // behaviour, has them to copy; assets of other clip types are skipped.
        foreach (var clip in GetClips()) {
            var c = clip.asset as PC2DAddOrRemoveCameraTargetClip;
            if (c != null) c.ClipReference = clip;
        }
        return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create (graph, inputCount);
    }
}

[System.Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
{
    public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour ();
    public ExposedReference<Transform> cameraTarget;

    public TimelineClip ClipReference { get; set; }
    public ClipCaps clipCaps {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create (graph, template);
        var clone = playable.GetBehaviour ();
        clone.ClipReference = ClipReference;
        // Resolving through the graph's resolver gives the behaviour the scene Transform bound for
        // the playing director.
        clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());
        return playable;
    }
}

[System.Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
{
    public Transform cameraTarget;
    public PC2DAddOrRemoveCameraTarget action;

    public TimelineClip ClipReference { get; set; }
    public float ClipStartTime {
        get {
            // Needs ClipReference to have been set by the track before it is read.
            return (float) ClipReference.start;
        }
    }

    public override void OnGraphStart(Playable playable)
    {
        // Relabels the clip in the Timeline by its action each time the graph starts.
        ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.Add ? "Add Camera Target" : "Remove Camera Target";
        base.OnGraphStart(playable);
    }
}
