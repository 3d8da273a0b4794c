// Stand-in for Slate's groups, tracks and action clips (MonoBehaviours on hidden child objects, as in Slate): the overridable OnInitialize/OnEnter/OnUpdate/OnExit the cutscene calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Slate
{
    public abstract class CutsceneGroup : MonoBehaviour
    {
        public List<CutsceneTrack> tracks = new List<CutsceneTrack>();
        public List<Section> sections = new List<Section>();
        [NonSerialized] Cutscene _root;

        public Cutscene root { get { return _root != null ? _root : (_root = GetComponentInParent<Cutscene>()); } internal set { _root = value; } }
        public virtual GameObject actor { get { return null; } set { } }

        /// <summary>Adds a track (on a hidden child object).</summary>
        public T AddTrack<T>(string name = null) where T : CutsceneTrack
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.hideFlags = HideFlags.HideInHierarchy;
            go.transform.SetParent(transform, false);
            var track = go.AddComponent<T>();
            track.parent = this;
            tracks.Add(track);
            return track;
        }
    }

    public class ActorGroup : CutsceneGroup
    {
        [SerializeField] GameObject _actor;
        public override GameObject actor { get { return _actor; } set { _actor = value; } }
    }

    /// <summary>The cutscene's own group: its actor is the cutscene's object.</summary>
    public class DirectorGroup : CutsceneGroup
    {
        public override GameObject actor { get { return root != null ? root.gameObject : null; } set { } }
    }

    public abstract class CutsceneTrack : MonoBehaviour
    {
        public List<ActionClip> clips = new List<ActionClip>();
        [NonSerialized] CutsceneGroup _parent;
        [NonSerialized] internal readonly PlayState state = new PlayState();

        public CutsceneGroup parent { get { return _parent != null ? _parent : (_parent = GetComponentInParent<CutsceneGroup>()); } internal set { _parent = value; } }
        public Cutscene root { get { return parent != null ? parent.root : null; } }
        public GameObject actor { get { return parent != null ? parent.actor : null; } }
        public virtual string info { get { return name; } }

        protected virtual bool OnInitialize() { return true; }
        protected virtual void OnEnter() { }
        protected virtual void OnUpdate(float time, float previousTime) { }
        protected virtual void OnExit() { }

        /// <summary>Adds a clip (on a hidden child object) starting at time.</summary>
        public T AddAction<T>(float time) where T : ActionClip
        {
            var go = new GameObject(typeof(T).Name);
            go.hideFlags = HideFlags.HideInHierarchy;
            go.transform.SetParent(transform, false);
            var clip = go.AddComponent<T>();
            clip.parent = this;
            clip.startTime = time;
            clips.Add(clip);
            return clip;
        }

        internal bool Initialize() { return OnInitialize(); }

        // The track spans the whole cutscene: it enters first, its clips play, then it updates, and exits at the end.
        internal void Sample(float time, float previousTime, float end)
        {
            if (!state.valid) return;
            if (!state.entered) { state.entered = true; OnEnter(); }
            foreach (var clip in clips.ToArray()) if (clip != null) clip.Sample(time, previousTime);
            if (state.exited) return;
            OnUpdate(Math.Min(time, end), Math.Min(previousTime, end));
            if (time >= end) { state.exited = true; OnExit(); }
        }

        internal void ExitAll()
        {
            foreach (var clip in clips.ToArray()) if (clip != null) clip.Exit();
            if (state.valid && state.entered && !state.exited) { state.exited = true; OnExit(); }
        }
    }

    public class ActorActionTrack : CutsceneTrack { }
    public class DirectorActionTrack : CutsceneTrack { }
    public class AnimatorTrack : CutsceneTrack { }

    /// <summary>Animates the actor's properties from its curves.</summary>
    public class ActorPropertiesTrack : CutsceneTrack
    {
        public AnimationDataCollection animationData = new AnimationDataCollection();

        protected override void OnEnter()
        {
            if (actor == null) return;
            animationData.SetAnimatedParameterTargetObject(actor);
            animationData.SetSnapshot();
        }

        protected override void OnUpdate(float time, float previousTime) { animationData.Evaluate(time, previousTime); }
    }

    public abstract class ActionClip : MonoBehaviour
    {
        [SerializeField] float _startTime;
        [NonSerialized] CutsceneTrack _parent;
        [NonSerialized] internal readonly PlayState state = new PlayState();

        public float startTime { get { return _startTime; } set { _startTime = Math.Max(0, value); } }
        public float endTime { get { return startTime + length; } set { length = Math.Max(0, value - startTime); } }
        /// <summary>0 for an instant clip.</summary>
        public virtual float length { get { return 0; } set { } }
        public virtual string info { get { return name; } }
        public virtual bool isValid { get { return true; } }
        public virtual TransformSpace defaultTransformSpace { get { return TransformSpace.CutsceneSpace; } }

        public CutsceneTrack parent { get { return _parent != null ? _parent : (_parent = GetComponentInParent<CutsceneTrack>()); } internal set { _parent = value; } }
        public Cutscene root { get { return parent != null ? parent.root : null; } }
        public GameObject actor { get { return parent != null ? parent.actor : null; } }

        protected virtual bool OnInitialize() { return true; }
        protected virtual void OnEnter() { }
        protected virtual void OnUpdate(float time, float previousTime) { OnUpdate(time); }
        protected virtual void OnUpdate(float time) { }
        protected virtual void OnExit() { }

        /// <summary>A point given in the space, in world space.</summary>
        protected Vector3 TransformPosition(Vector3 point, TransformSpace space)
        {
            if (space == TransformSpace.CutsceneSpace && root != null) return root.transform.TransformPoint(point);
            if (space == TransformSpace.ActorSpace && actor != null && actor.transform.parent != null) return actor.transform.parent.TransformPoint(point);
            return point;
        }

        internal bool Initialize() { return OnInitialize(); }

        // Enter when time reaches startTime, update with the clip's local time, exit when it reaches endTime; going back before them lets it play again.
        internal void Sample(float time, float previousTime)
        {
            if (!state.valid) return;
            float start = startTime, end = endTime;
            if (time < previousTime)
            {
                if (time < start) state.entered = state.exited = false;
                else if (time < end) state.exited = false;
            }
            if (!state.entered && time >= start) { state.entered = true; OnEnter(); }
            if (!state.entered || state.exited) return;
            OnUpdate(Mathf.Clamp(time, start, end) - start, Mathf.Clamp(previousTime, start, end) - start);
            if (time >= end) { state.exited = true; OnExit(); }
        }

        internal void Exit()
        {
            if (state.valid && state.entered && !state.exited) { state.exited = true; OnExit(); }
        }
    }

    public abstract class ActorActionClip : ActionClip { }

    /// <summary>A clip whose actor is the group actor's component T.</summary>
    public abstract class ActorActionClip<T> : ActorActionClip where T : Component
    {
        [NonSerialized] T _actor;

        public new T actor
        {
            get
            {
                var go = base.actor;
                if (go == null) return null;
                if (_actor == null || _actor.gameObject != go) _actor = go.GetComponent<T>();
                return _actor;
            }
        }
    }

    public abstract class DirectorActionClip : ActionClip { }
}

namespace Slate.ActionClips
{
    /// <summary>Plays an Animator state on the actor when the clip starts.</summary>
    [Attachable(typeof(AnimatorTrack))]
    public class PlayAnimatorClip : ActorActionClip<Animator>
    {
        public string stateName;
        [SerializeField] float _length = 1f;

        public override float length { get { return _length; } set { _length = value; } }
        public override string info { get { return stateName; } }

        protected override void OnEnter()
        {
            if (actor != null && !string.IsNullOrEmpty(stateName)) actor.Play(stateName);
        }
    }

    /// <summary>Plays another cutscene inline, in step with this clip.</summary>
    [Attachable(typeof(DirectorActionTrack))]
    public class SubCutscene : DirectorActionClip
    {
        public Cutscene subCutscene;

        public override float length { get { return subCutscene != null ? subCutscene.length : 0; } set { } }

        protected override bool OnInitialize() { return subCutscene != null && subCutscene != root; }
        protected override void OnEnter() { subCutscene.Begin(); }
        protected override void OnUpdate(float time, float previousTime) { subCutscene.Sample(time); }
        protected override void OnExit() { subCutscene.Sample(subCutscene.length); subCutscene.End(); }
    }
}
