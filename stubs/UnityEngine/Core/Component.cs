// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: messages by reflection, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Component also has TryGetComponent, GetComponent by Type or by name,
    /// BroadcastMessage and SendMessageUpwards; this stub leaves them out.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        /// <summary>Creation order: ties in execution order are broken by it.</summary>
        internal long m_Seq;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Enabled behaviours get Update; toggling sends OnEnable/OnDisable to MonoBehaviours.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy;
    }

    /// <summary>
    /// This stub starts and stops coroutines only through an IEnumerator or a Coroutine. Unity's
    /// MonoBehaviour also has StartCoroutine and StopCoroutine by method name, plus Invoke,
    /// InvokeRepeating and CancelInvoke.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake was sent (the behaviour is in the player loop).</summary>
        internal bool m_Awoken;
        /// <summary>OnEnable was sent and OnDisable not since: the behaviour gets Update.</summary>
        internal bool m_OnEnabled;
        internal bool m_Started;
        internal List<Coroutine> m_Coroutines;

        /// <summary>Runs the routine at once up to its first yield, then on the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) PlayerLoop.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (m_Coroutines == null || routine == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_Root == routine) PlayerLoop.Stop(c);
        }

        public void StopAllCoroutines()
        {
            if (m_Coroutines == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray()) PlayerLoop.Stop(c);
        }
    }
}
