// Stand-in for UnityEngine.Playables: playable graphs of script behaviours, evaluated frame by frame by the PlayableDirector.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct PropertyName : IEquatable<PropertyName>
    {
        internal readonly string id;
        public PropertyName(string name) { id = name ?? ""; }
        public static implicit operator PropertyName(string name) { return new PropertyName(name); }
        public bool Equals(PropertyName other) { return (id ?? "") == (other.id ?? ""); }
        public override bool Equals(object obj) { return obj is PropertyName p && Equals(p); }
        public override int GetHashCode() { return (id ?? "").GetHashCode(); }
        public static bool operator ==(PropertyName a, PropertyName b) { return a.Equals(b); }
        public static bool operator !=(PropertyName a, PropertyName b) { return !a.Equals(b); }
        public override string ToString() { return id ?? ""; }
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                bool valid;
                var value = resolver.GetReferenceValue(exposedName, out valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    // One node of a graph: its behaviour (null for a plain Playable), inputs with weights, and local time.
    internal sealed class PlayableNode
    {
        public GraphData graph;
        public IPlayableBehaviour behaviour;
        public readonly List<PlayableNode> inputs = new List<PlayableNode>();
        public readonly List<float> weights = new List<float>();
        public double time;
    }

    internal sealed class GraphData
    {
        public string name;
        public IExposedPropertyTable resolver;
        public readonly List<PlayableNode> nodes = new List<PlayableNode>();
        public readonly List<PlayableNode> roots = new List<PlayableNode>();
        public bool destroyed;
    }

    public struct PlayableHandle
    {
        internal PlayableNode node;
        public bool IsValid() { return node != null && !node.graph.destroyed; }
    }

    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct FrameData
    {
        public ulong frameId { get; internal set; }
        public float deltaTime { get; internal set; }
        public float weight { get; internal set; }
    }

    public interface IPlayableBehaviour
    {
        void OnGraphStart(Playable playable);
        void OnGraphStop(Playable playable);
        void OnPlayableCreate(Playable playable);
        void OnPlayableDestroy(Playable playable);
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
        void PrepareFrame(Playable playable, FrameData info);
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    [Serializable]
    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    public struct Playable : IPlayable, IEquatable<Playable>
    {
        internal readonly PlayableNode node;
        internal Playable(PlayableNode node) { this.node = node; }

        public static Playable Null { get { return default(Playable); } }

        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable(graph.AddNode(null, inputCount));
        }

        public PlayableHandle GetHandle() { return new PlayableHandle { node = node }; }
        public bool IsNull() { return node == null; }
        public bool Equals(Playable other) { return node == other.node; }
        public override bool Equals(object obj) { return obj is Playable p && Equals(p); }
        public override int GetHashCode() { return node == null ? 0 : node.GetHashCode(); }
    }

    public struct ScriptPlayable<T> : IPlayable where T : class, IPlayableBehaviour, new()
    {
        readonly PlayableNode node;
        ScriptPlayable(PlayableNode node) { this.node = node; }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Make(graph, new T(), inputCount);
        }

        // The template is copied, as Unity clones the clip's template for each playable.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            var cloneable = template as ICloneable;
            T behaviour = template == null ? new T() : cloneable != null ? (T)cloneable.Clone() : template;
            return Make(graph, behaviour, inputCount);
        }

        static ScriptPlayable<T> Make(PlayableGraph graph, T behaviour, int inputCount)
        {
            var result = new ScriptPlayable<T>(graph.AddNode(behaviour, inputCount));
            behaviour.OnPlayableCreate(result);
            return result;
        }

        public T GetBehaviour() { return node == null ? null : (T)node.behaviour; }
        public PlayableHandle GetHandle() { return new PlayableHandle { node = node }; }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(playable.node); }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && !(playable.node.behaviour is T))
                throw new InvalidCastException("Incompatible handle: Cannot cast a Playable to ScriptPlayable<" + typeof(T).Name + ">.");
            return new ScriptPlayable<T>(playable.node);
        }
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        public static PlayableGraph Create() { return Create(null); }
        public static PlayableGraph Create(string name) { return new PlayableGraph { data = new GraphData { name = name } }; }

        public bool IsValid() { return data != null && !data.destroyed; }
        public IExposedPropertyTable GetResolver() { return data == null ? null : data.resolver; }
        /// <summary>
        /// Indexes data.roots, which AddNode and Connect never add to. Unity's GetRootPlayable
        /// returns the playables that have no output connections.
        /// </summary>
        public Playable GetRootPlayable(int index) { return new Playable(data.roots[index]); }

        public void Destroy()
        {
            if (!IsValid()) return;
            foreach (var node in data.nodes)
                if (node.behaviour != null) node.behaviour.OnPlayableDestroy(new Playable(node));
            data.destroyed = true;
        }

        internal PlayableNode AddNode(IPlayableBehaviour behaviour, int inputCount)
        {
            if (data == null) throw new InvalidOperationException("The PlayableGraph is null.");
            var node = new PlayableNode { graph = data, behaviour = behaviour };
            for (int i = 0; i < inputCount; i++) { node.inputs.Add(null); node.weights.Add(0f); }
            data.nodes.Add(node);
            return node;
        }

        // Connects source into the destination's input port, as PlayableGraph.Connect does.
        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            var dst = destination.GetHandle().node;
            while (dst.inputs.Count <= destinationInputPort) { dst.inputs.Add(null); dst.weights.Add(0f); }
            // sourceOutputPort is never read, and the call returns true without checking either
            // playable. Unity connects that output port and returns false when the connection
            // fails. Ports past the end are added here with weight 0.
            dst.inputs[destinationInputPort] = source.GetHandle().node;
            return true;
        }
    }

    public static class PlayableExtensions
    {
        static PlayableNode Node<U>(U playable) where U : struct, IPlayable
        {
            var node = playable.GetHandle().node;
            if (node == null) throw new ArgumentException("The Playable is null.");
            return node;
        }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable { return Node(playable).inputs.Count; }
        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable { return new Playable(Node(playable).inputs[inputPort]); }
        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable { return Node(playable).weights[inputIndex]; }
        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable { return new PlayableGraph { data = Node(playable).graph }; }
        public static double GetTime<U>(this U playable) where U : struct, IPlayable { return Node(playable).time; }
    }

    public interface IPlayableAsset
    {
        double duration { get; }
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    [Serializable]
    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        /// <summary>
        /// Defaults to 0 here; Unity's PlayableAsset returns PlayableBinding.DefaultDuration, which
        /// is positive infinity, unless a subclass overrides it.
        /// </summary>
        public virtual double duration { get { return 0; } }
    }
}
