// Stand-in for Slate's Cutscene (Paradox Notion): plays its groups' tracks and clips on the player loop (clips' OnEnter at startTime, OnUpdate inside, OnExit at endTime), with pause, skip and stop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Slate
{
    public class Cutscene : MonoBehaviour
    {
        public enum StopMode { Skip, Rewind, Hold }

        public static event Action<Cutscene> OnCutsceneStarted;
        public static event Action<Cutscene> OnCutsceneStopped;

        public List<CutsceneGroup> groups = new List<CutsceneGroup>();
        [SerializeField] float _length = 20f;
        public float playTimeMin;
        public StopMode defaultStopMode = StopMode.Skip;
        public bool isAutoPlay;
        /// <summary>The game's CutsceneType (PreDecorate / PostDecorate).</summary>
        public GameEnum cutsceneType;

        [NonSerialized] float time, sampled;
        [NonSerialized] bool active, paused;
        [NonSerialized] Action onStop;

        public float length { get { return _length; } set { _length = Math.Max(0, value); } }
        public float currentTime { get { return time; } set { time = Mathf.Clamp(value, 0, length); } }
        public bool isPaused { get { return paused; } }
        public DirectorGroup directorGroup { get { return groups.OfType<DirectorGroup>().FirstOrDefault(); } }

        public void Play() { Play(null); }

        /// <summary>Plays from playTimeMin; the callback runs when it stops. Playing a paused cutscene resumes it.</summary>
        public void Play(Action callback)
        {
            if (active)
            {
                if (paused) Resume();
                else Debug.LogWarning("Cutscene is already playing: " + name);
                return;
            }
            active = true;
            paused = false;
            onStop = callback;
            Begin();
            OnCutsceneStarted?.Invoke(this);
            Sample(playTimeMin);
        }

        public void Pause() { if (active) paused = true; }
        public void Resume() { paused = false; }
        public void SkipAll() { Stop(StopMode.Skip); }

        /// <summary>Jumps to the director group's next section, or skips to the end when there is none.</summary>
        public void SkipCurrentSection()
        {
            if (!active) return;
            var director = directorGroup;
            var next = director == null ? null : director.sections.Where(s => s != null && s.time > time && s.time < length).OrderBy(s => s.time).FirstOrDefault();
            if (next == null) SkipAll();
            else Sample(next.time);
        }

        /// <summary>Skip runs every clip to its end first; every clip and track still inside gets OnExit; Rewind goes back to the start.</summary>
        public void Stop(StopMode mode)
        {
            if (!active) return;
            if (mode == StopMode.Skip) Sample(length);
            End();
            if (mode == StopMode.Rewind) time = sampled = playTimeMin;
            active = false;
            paused = false;
            OnCutsceneStopped?.Invoke(this);
            var callback = onStop;
            onStop = null;
            callback?.Invoke();
        }

        void Update()
        {
            if (!active || paused) return;
            float next = time + Time.deltaTime;
            if (next < length) { Sample(next); return; }
            Sample(length);
            if (active) Stop(defaultStopMode);
        }

        public IEnumerable<GameObject> GetAffectedActors()
        {
            return groups.OfType<ActorGroup>().Where(g => g != null && g.actor != null).Select(g => g.actor).ToList();
        }

        public void SetGroupActorOfName(string groupName, GameObject newActor)
        {
            var group = groups.OfType<ActorGroup>().FirstOrDefault(g => g != null && g.name == groupName);
            if (group != null) group.actor = newActor;
        }

        /// <summary>The names of the clips that are events (implement Slate.IEvent).</summary>
        public string[] GetDefinedEventNames()
        {
            var names = new List<string>();
            foreach (var clip in Clips())
            {
                var eventType = clip.GetType().GetInterface("Slate.IEvent");
                if (eventType != null) names.Add((string)eventType.GetProperty("name").GetValue(clip));
            }
            return names.Distinct().ToArray();
        }

        /// <summary>Adds a group (on a hidden child object) for the actor.</summary>
        public T AddGroup<T>(GameObject actor) where T : CutsceneGroup
        {
            var go = new GameObject(actor != null ? actor.name : typeof(T).Name);
            go.hideFlags = HideFlags.HideInHierarchy;
            go.transform.SetParent(transform, false);
            var group = go.AddComponent<T>();
            group.actor = actor;
            group.root = this;
            groups.Add(group);
            return group;
        }

        public override string ToString() { return "'" + name + "' Cutscene"; }

        IEnumerable<ActionClip> Clips()
        {
            foreach (var g in groups) if (g != null) foreach (var t in g.tracks) if (t != null) foreach (var c in t.clips) if (c != null) yield return c;
        }

        // Links the graph and initializes every track and clip (OnInitialize false or isValid false leaves it out of this play).
        internal void Begin()
        {
            time = sampled = playTimeMin;
            foreach (var g in groups.Where(g => g != null))
            {
                g.root = this;
                foreach (var t in g.tracks.Where(t => t != null))
                {
                    t.parent = g;
                    foreach (var c in t.clips) if (c != null) c.parent = t;
                    t.state.Reset(t.Initialize());
                    foreach (var c in t.clips) if (c != null) c.state.Reset(t.state.valid && c.isValid && c.Initialize());
                }
            }
        }

        internal void Sample(float to)
        {
            float from = sampled;
            time = sampled = to;
            foreach (var g in groups.ToArray())
                if (g != null) foreach (var t in g.tracks.ToArray()) if (t != null) t.Sample(to, from, length);
        }

        internal void End()
        {
            foreach (var g in groups.ToArray())
                if (g != null) foreach (var t in g.tracks.ToArray()) if (t != null) t.ExitAll();
        }
    }

    /// <summary>Where a track or clip is in a play: entered at its start, exited at its end.</summary>
    internal sealed class PlayState
    {
        internal bool valid, entered, exited;
        internal void Reset(bool valid) { this.valid = valid; entered = exited = false; }
    }
}
