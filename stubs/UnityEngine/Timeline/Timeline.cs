// Stand-in for UnityEngine.Timeline: timeline, track and clip assets; a timeline builds one mixer per track with its clips as inputs.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public interface IPropertyCollector
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { }
    }

    [Serializable]
    public class TimelineClip
    {
        public double start { get; set; }
        public double duration { get; set; }
        public double end { get { return start + duration; } }
        public string displayName { get; set; }
        public Object asset { get; set; }
    }

    [Serializable]
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] List<TimelineClip> m_Clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() { return m_Clips; }

        // A new clip goes after the last one; its length is the asset's duration, else Unity's default 5 s.
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
        {
            var asset = ScriptableObject.CreateInstance<T>();
            double start = 0;
            foreach (var c in m_Clips) start = Math.Max(start, c.end);
            var clip = new TimelineClip { asset = asset, start = start, duration = asset.duration > 0 ? asset.duration : 5, displayName = typeof(T).Name };
            m_Clips.Add(clip);
            return clip;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) { return Playable.Null; }

        public override double duration
        {
            get { double end = 0; foreach (var c in m_Clips) end = Math.Max(end, c.end); return end; }
        }
    }

    // A track's mixer in a built graph, with the clips feeding its inputs.
    internal sealed class TimelineOutput
    {
        public TrackAsset track;
        public PlayableNode mixer;
        public List<TimelineClip> clips;
    }

    [Serializable]
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] List<TrackAsset> m_Tracks = new List<TrackAsset>();

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            var track = ScriptableObject.CreateInstance<T>();
            track.name = name ?? typeof(T).Name;
            m_Tracks.Add(track);
            return track;
        }

        public override double duration
        {
            get { double end = 0; foreach (var t in m_Tracks) end = Math.Max(end, t.duration); return end; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            var root = Playable.Create(graph, m_Tracks.Count);
            graph.data.roots.Add(root.node);
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                var track = m_Tracks[i];
                var clips = new List<TimelineClip>(track.GetClips());
                var mixer = track.CreateTrackMixer(graph, go, clips.Count);
                for (int j = 0; j < clips.Count; j++)
                {
                    var asset = clips[j].asset as IPlayableAsset;
                    if (asset != null) graph.Connect(asset.CreatePlayable(graph, go), 0, mixer, j);
                }
                graph.Connect(mixer, 0, root, i);
                root.node.weights[i] = 1f;
                graph.data.outputs.Add(new TimelineOutput { track = track, mixer = mixer.node, clips = clips });
            }
            return root;
        }

        // Evaluates every track at time t: clips inside their range get weight 1, play and process; then the mixer processes.
        internal static void Evaluate(GraphData graph, double t, float deltaTime, Func<Object, Object> binding, ulong frame)
        {
            foreach (var root in graph.roots) root.time = t;
            foreach (var output in graph.outputs)
            {
                object playerData = binding(output.track);
                var mixer = output.mixer;
                mixer.time = t;
                for (int j = 0; j < output.clips.Count && j < mixer.inputs.Count; j++)
                {
                    var clip = output.clips[j];
                    var node = mixer.inputs[j];
                    bool active = t >= clip.start && t < clip.end;
                    mixer.weights[j] = active ? 1f : 0f;
                    if (node == null) continue;
                    node.time = Math.Max(0, Math.Min(t - clip.start, clip.duration));
                    var info = new FrameData { deltaTime = deltaTime, weight = active ? 1f : 0f, frameId = frame };
                    var p = new Playable(node);
                    if (node.behaviour == null) { node.playing = active; continue; }
                    if (active && !node.playing) { node.playing = true; node.behaviour.OnBehaviourPlay(p, info); }
                    if (!active && node.playing) { node.playing = false; node.behaviour.OnBehaviourPause(p, info); }
                    if (active) { node.behaviour.PrepareFrame(p, info); node.behaviour.ProcessFrame(p, info, playerData); }
                }
                if (mixer.behaviour != null)
                {
                    var info = new FrameData { deltaTime = deltaTime, weight = 1f, frameId = frame };
                    mixer.behaviour.PrepareFrame(new Playable(mixer), info);
                    mixer.behaviour.ProcessFrame(new Playable(mixer), info, playerData);
                }
            }
        }
    }
}
