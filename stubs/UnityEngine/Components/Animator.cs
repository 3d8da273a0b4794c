// Stand-in for Unity's Mecanim Animator: parameters, a current state whose time advances with the frame, transitions by
// trigger / bool / Play / end of state, StateMachineBehaviour callbacks and animation events. The state machine of a
// controller comes from UnityEngine.StandIn.AnimatorControllers (by controller name); without one, a trigger or Play
// moves to the state of that name.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        public float length { get { return m_Length; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        /// <summary>Matches the state's name or its full path ("Base Layer.Name").</summary>
        public bool IsName(string name) { return name == this.name || name == "Base Layer." + this.name; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] bool m_ApplyRootMotion;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        AnimatorState current;
        float stateTime;        // seconds in the current state (scaled by speed)
        bool entered;           // the default state has been entered since the last Rebind
        string pendingPlay;
        float pendingTime;
        AnimatorControllers.Definition own;   // states made up by name when the controller has no definition

        public Animator() { StandInLoop.animators.Add(this); StandInLoop.Ensure(); }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; Rebind(); }
        }

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        /// <summary>Moves to the state at the next update, from normalizedTime (0..1) of its length.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            pendingPlay = stateName;
            pendingTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>Back to the default state (entered at the next update); triggers are cleared.</summary>
        public void Rebind()
        {
            current = null;
            own = null;
            entered = false;
            stateTime = 0f;
            triggers.Clear();
            pendingPlay = null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var s = current ?? Definition().Default();
            return Info(s, current == null ? 0f : stateTime);
        }

        /// <summary>Evaluates the state machine and advances the current state by deltaTime times speed.</summary>
        public void Update(float deltaTime)
        {
            var def = Definition();
            if (!entered) { entered = true; Enter(def.Default(), 0f); }
            if (pendingPlay != null)
            {
                var target = def.Find(pendingPlay);
                if (target == null) Debug.LogWarning("Animator.Play: State could not be found: " + pendingPlay);
                else Enter(target, pendingTime * target.length);
                pendingPlay = null;
            }
            else Transition(def);

            var state = current;
            float before = stateTime;
            stateTime += deltaTime * m_Speed;
            FireEvents(state, before, stateTime);
            if (current != state) return;
            if (current == state && !state.loop && state.next != null && stateTime >= state.length)
            {
                var next = def.Find(state.next);
                if (next != null) Enter(next, 0f);
            }
        }

        // Triggers (a state listens to its name or its 'trigger'), then bool conditions; from its 'from' state or any state.
        void Transition(AnimatorControllers.Definition def)
        {
            foreach (var t in new List<string>(triggers))
            {
                var target = def.FindByTrigger(t, current);
                if (target == null) continue;
                triggers.Remove(t);
                Enter(target, 0f);
                return;
            }
            foreach (var s in def.states)
                if (s.boolParam != null && s != current && s.From(current) && GetBool(s.boolParam) == s.boolValue) { Enter(s, 0f); return; }
        }

        void Enter(AnimatorState state, float time)
        {
            current = state;
            stateTime = time;
        }

        // Animation events whose time falls in (from, to] of the state's (looping) clip, sent to this object's scripts.
        void FireEvents(AnimatorState state, float from, float to)
        {
            if (state.events.Count == 0 || to <= from || state.length <= 0f) return;
            int firstCycle = state.loop ? (int)Math.Floor(from / state.length) : 0;
            int lastCycle = state.loop ? (int)Math.Floor(to / state.length) : 0;
            for (int cycle = firstCycle; cycle <= lastCycle; cycle++)
                foreach (var e in state.events)
                {
                    float at = cycle * state.length + e.Key;
                    bool first = from == 0f && at == 0f;
                    if ((at > from || first) && at <= to && current == state)
                        gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
                }
        }

        AnimatorStateInfo Info(AnimatorState s, float time)
        {
            return new AnimatorStateInfo
            {
                name = s.name,
                normalizedTime = s.length > 0f ? time / s.length : 1f,
                length = s.length,
            };
        }

        AnimatorControllers.Definition Definition()
        {
            return AnimatorControllers.Get(m_Controller == null ? null : m_Controller.name)
                ?? (own ?? (own = new AnimatorControllers.Definition { states = new List<AnimatorState>() }));
        }

        // Ticked by the stand-in loop after Update and coroutines, as Unity evaluates animators before LateUpdate.
        // Once its object is off, the animator is back to its default state with default parameters, as in Unity.
        internal void Tick(float deltaTime)
        {
            if (isActiveAndEnabled) Update(deltaTime);
            else if (entered) { Rebind(); bools.Clear(); }
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>One state of a stand-in animator controller.</summary>
    public sealed class AnimatorState
    {
        public string name;
        /// <summary>Seconds the state's clip lasts (normalizedTime 1).</summary>
        public float length = 1f;
        public bool loop;
        /// <summary>The state entered when a non-looping state's time reaches its length (null: stay).</summary>
        public string next;
        /// <summary>When set, the state is entered from any other state while this bool parameter equals boolValue.</summary>
        public string boolParam;
        public bool boolValue = true;
        /// <summary>The only state the trigger or bool condition leaves for this one (null: any state).</summary>
        public string from;
        /// <summary>Animation events: (time in the clip, method sent to the animator's GameObject).</summary>
        public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

        public AnimatorState(string name, float length = 1f) { this.name = name; this.length = length; }

        internal bool From(AnimatorState current) { return from == null || (current != null && current.name == from); }
    }

    /// <summary>The state machines of animator controllers, by controller name (the start program defines them).</summary>
    public static class AnimatorControllers
    {
        static readonly Dictionary<string, Definition> defined = new Dictionary<string, Definition>();

        /// <summary>Defines a controller; the first state is the default one.</summary>
        public static void Define(string controllerName, params AnimatorState[] states)
        {
            defined[controllerName] = new Definition { states = new List<AnimatorState>(states), strict = true };
        }

        internal static Definition Get(string controllerName)
        {
            Definition d;
            return controllerName != null && defined.TryGetValue(controllerName, out d) ? d : null;
        }

        internal sealed class Definition
        {
            public List<AnimatorState> states;
            public bool strict;   // defined: only its own states; otherwise any name makes a state

            public AnimatorState Default()
            {
                if (states.Count == 0) states.Add(new AnimatorState("Entry"));
                return states[0];
            }

            public AnimatorState Find(string name)
            {
                foreach (var s in states) if (s.name == name) return s;
                if (strict) return null;
                var made = new AnimatorState(name);
                states.Add(made);
                return made;
            }

            public AnimatorState FindByTrigger(string trigger, AnimatorState current)
            {
                foreach (var s in states) if (s.name == trigger && s.From(current)) return s;
                return strict ? null : Find(trigger);
            }
        }
    }
}
