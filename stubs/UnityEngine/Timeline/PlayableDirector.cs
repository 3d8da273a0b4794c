// Stand-in for UnityEngine.Playables.PlayableDirector: plays a timeline asset, evaluating its graph once a frame on virtual time.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        [SerializeField] PlayableAsset m_PlayableAsset;
        readonly Dictionary<PropertyName, Object> references = new Dictionary<PropertyName, Object>();
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        PlayableGraph graph;
        bool evaluatedOnce;
        ulong frame;

        public PlayableAsset playableAsset { get { return m_PlayableAsset; } set { m_PlayableAsset = value; } }
        public double time { get; set; }
        public double duration { get { return m_PlayableAsset == null ? 0 : m_PlayableAsset.duration; } }
        public PlayState state { get; private set; }
        public PlayableGraph playableGraph { get { return graph; } }

        public void SetGenericBinding(Object key, Object value) { bindings[key] = value; }
        public Object GetGenericBinding(Object key) { Object v; return key != null && bindings.TryGetValue(key, out v) ? v : null; }

        public void SetReferenceValue(PropertyName id, Object value) { references[id] = value; }
        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            Object v;
            idValid = references.TryGetValue(id, out v);
            return v;
        }
        public void ClearReferenceValue(PropertyName id) { references.Remove(id); }

        public void Play()
        {
            if (m_PlayableAsset == null) return;
            if (!graph.IsValid())
            {
                graph = PlayableGraph.Create(name);
                graph.data.resolver = this;
                m_PlayableAsset.CreatePlayable(graph, gameObject);
                foreach (var node in graph.data.nodes)
                    if (node.behaviour != null) node.behaviour.OnGraphStart(new Playable(node));
                evaluatedOnce = false;
            }
            state = PlayState.Playing;
            StandInLoop.Track(this);
            StandInLoop.Ensure();
        }

        public void Stop()
        {
            if (graph.IsValid())
            {
                var info = new FrameData { frameId = frame };
                foreach (var node in graph.data.nodes)
                {
                    if (node.behaviour == null) continue;
                    if (node.playing) node.behaviour.OnBehaviourPause(new Playable(node), info);
                    node.behaviour.OnGraphStop(new Playable(node));
                }
                graph.Destroy();
            }
            state = PlayState.Paused;
            time = 0;
        }

        // Called once a frame by the stand-in loop while playing: the first frame shows time 0, later ones advance.
        internal void Tick(float deltaTime)
        {
            if (state != PlayState.Playing || !graph.IsValid() || !isActiveAndEnabled) return;
            if (evaluatedOnce) time += deltaTime;
            evaluatedOnce = true;
            frame++;
            bool end = time >= duration;
            if (end) time = duration;
            TimelineAsset.Evaluate(graph.data, time, deltaTime, GetGenericBinding, frame);
            if (end) Stop();
        }
    }
}
