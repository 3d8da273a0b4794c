// Stand-in for Zenject 5's contexts: ProjectContext (project-wide container, DontDestroyOnLoad) and SceneContext (one child container per scene).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Zenject
{
    /// <summary>Installs into its container, then drives the lifecycle lists: Initialize at Start, ticks each frame, Dispose on destroy.</summary>
    public abstract class Context : MonoBehaviour
    {
        bool _initialized, _disposed;

        public List<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();

        public List<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new List<ScriptableObjectInstaller>();

        public abstract DiContainer Container { get; }

        /// <summary>Zenject's order: scriptable object installers, then mono installers; each is injected right before it installs.</summary>
        internal void InstallInstallers()
        {
            foreach (ScriptableObjectInstaller installer in ScriptableObjectInstallers)
            {
                if (installer == null) continue;
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoInstaller installer in Installers)
            {
                if (installer == null || !installer.IsEnabled) continue;
                Container.Inject(installer);
                installer.InstallBindings();
            }
        }

        /// <summary>Queues every MonoBehaviour under the roots for injection, except contexts and installers.</summary>
        internal void QueueInjectables(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots)
                foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (!(mb is Context) && !(mb is MonoInstallerBase)) Container.QueueForInject(mb);
        }

        internal void InitializeOnce()
        {
            if (_initialized || Container == null || !Container.HasStarted) return;
            _initialized = true;
            foreach (IInitializable i in Container.Initializables.ToArray()) Guard(i.Initialize);
        }

        protected virtual void Start() => InitializeOnce();

        protected virtual void Update()
        {
            if (!_initialized) return;
            foreach (ITickable t in Container.Tickables.ToArray()) Guard(t.Tick);
        }

        protected virtual void LateUpdate()
        {
            if (!_initialized) return;
            foreach (ILateTickable t in Container.LateTickables.ToArray()) Guard(t.LateTick);
        }

        protected virtual void FixedUpdate()
        {
            if (!_initialized) return;
            foreach (IFixedTickable t in Container.FixedTickables.ToArray()) Guard(t.FixedTick);
        }

        protected virtual void OnDestroy()
        {
            if (_disposed || Container == null) return;
            _disposed = true;
            foreach (IDisposable d in Container.Disposables.ToArray()) Guard(d.Dispose);
            foreach (ILateDisposable d in Container.LateDisposables.ToArray()) Guard(d.LateDispose);
        }

        /// <summary>One object's failure is logged and does not stop the others (as Unity does per component).</summary>
        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    [DefaultExecutionOrder(-10000)]
    public class ProjectContext : Context
    {
        static ProjectContext s_Instance;
        DiContainer _container;

        public override DiContainer Container => _container;


        /// <summary>Made on first use (the first SceneContext's Awake) with the installers ZenjectSetup lists; lives in DontDestroyOnLoad.</summary>
        public static ProjectContext Instance
        {
            get
            {
                if (s_Instance == null) Create();
                return s_Instance;
            }
        }

        static void Create()
        {
            // Made outside any scene or prefab being built, so it is live at once.
            UnityEngine.SceneRegistry.Outside(() =>
            {
                var go = new GameObject("ProjectContext");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<ProjectContext>();
                s_Instance.Setup(go);
                return go;
            });
        }

        void Setup(GameObject go)
        {
            foreach (object entry in ZenjectSetup.ProjectInstallers)
            {
                switch (entry)
                {
                    case ScriptableObjectInstaller so: ScriptableObjectInstallers.Add(so); break;
                    case Func<GameObject, MonoInstaller> make: Installers.Add(make(go)); break;
                    case Type t when typeof(MonoInstaller).IsAssignableFrom(t): Installers.Add((MonoInstaller)go.AddComponent(t)); break;
                    case Type t when typeof(ScriptableObjectInstaller).IsAssignableFrom(t): ScriptableObjectInstallers.Add((ScriptableObjectInstaller)ScriptableObject.CreateInstance(t)); break;
                    default: throw new ZenjectException("ZenjectSetup.ProjectInstallers: unsupported entry " + entry);
                }
            }
            _container = new DiContainer { DefaultParent = transform };
            _container.Bind(typeof(Context), typeof(ProjectContext)).FromInstance(this);
            _container.Bind<ZenjectSceneLoader>().AsSingle();
            QueueInjectables(new[] { go });
            InstallInstallers();
            _container.ResolveRoots();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (ReferenceEquals(s_Instance, this)) s_Instance = null;
        }
    }

    /// <summary>Must run before every other Awake of its scene: the scene's objects are injected before they wake.</summary>
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        /// <summary>Extra bindings ZenjectSceneLoader hands to the next SceneContext of the named scene.</summary>
        internal static readonly Dictionary<string, Action<DiContainer>> ExtraBindings = new Dictionary<string, Action<DiContainer>>();

        DiContainer _container;

        public override DiContainer Container => _container;

        void Awake()
        {
            _container = new DiContainer(ProjectContext.Instance.Container);
            _container.Bind(typeof(Context), typeof(SceneContext)).FromInstance(this);
            GameObject[] roots = gameObject.scene.GetRootGameObjects();
            QueueInjectables(roots);
            string scene = gameObject.scene.name ?? "";
            if (ExtraBindings.TryGetValue(scene, out Action<DiContainer> extra))
            {
                ExtraBindings.Remove(scene);
                extra?.Invoke(_container);
            }
            foreach (GameObject root in roots)
                foreach (ZenjectBinding binding in root.GetComponentsInChildren<ZenjectBinding>(true))
                    foreach (Component c in binding.Components)
                        if (c != null) _container.Bind(c.GetType()).WithId(string.IsNullOrEmpty(binding.Identifier) ? null : binding.Identifier).FromInstance(c);
            InstallInstallers();
            _container.ResolveRoots();
        }

        /// <summary>Project initializables first, then the scene's, before any other Start of the scene.</summary>
        protected override void Start()
        {
            ProjectContext.Instance.InitializeOnce();
            base.Start();
        }
    }
}
