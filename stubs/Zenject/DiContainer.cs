// Stand-in for Zenject 5's DiContainer: bindings, resolution from this container then its parents, injection by reflection, instantiation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        internal readonly DiContainer Parent;
        internal readonly List<Binding> Bindings = new List<Binding>();
        /// <summary>Where InstantiatePrefab puts objects given no parent (the ProjectContext object for the project container).</summary>
        internal Transform DefaultParent;
        internal bool HasStarted;
        readonly Dictionary<(Type, object), object> _singletons = new Dictionary<(Type, object), object>();
        readonly List<object> _injectQueue = new List<object>();

        /// <summary>Objects queued for injection: injected when first handed out, or when their container starts.</summary>
        static readonly Dictionary<object, DiContainer> s_Pending = new Dictionary<object, DiContainer>(ReferenceEqualityComparer.Instance);
        /// <summary>Types whose constructor is being resolved (a constructor cycle cannot be built).</summary>
        static readonly HashSet<Type> s_Constructing = new HashSet<Type>();

        public DiContainer() { }

        public DiContainer(DiContainer parentContainer) { Parent = parentContainer; }

        // --- Binding -------------------------------------------------------------------------------------------
        public ConcreteIdBinderNonGeneric Bind<TContract>() => Bind(typeof(TContract));

        public ConcreteIdBinderNonGeneric Bind(params Type[] contractTypes)
        {
            var binding = new Binding(this, contractTypes);
            Bindings.Add(binding);
            return new ConcreteIdBinderNonGeneric(binding);
        }

        public ConcreteIdBinderNonGeneric BindInterfacesTo<T>() => BindTo(typeof(T), typeof(T).GetInterfaces());

        public ConcreteIdBinderNonGeneric BindInterfacesAndSelfTo<T>()
        {
            var contracts = new List<Type>(typeof(T).GetInterfaces()) { typeof(T) };
            return BindTo(typeof(T), contracts.ToArray());
        }

        ConcreteIdBinderNonGeneric BindTo(Type concrete, Type[] contracts)
        {
            ConcreteIdBinderNonGeneric binder = Bind(contracts);
            binder.Binding.Concrete = concrete;
            return binder;
        }

        /// <summary>Binds the instance under its static type (null is allowed).</summary>
        public ConcreteIdBinderNonGeneric BindInstance<TContract>(TContract instance) => Bind(typeof(TContract)).FromInstance(instance);

        /// <summary>A 5.x signal: one instance per declaring container, handed to everyone who injects it.</summary>
        public ConcreteIdBinderNonGeneric DeclareSignal<TSignal>() where TSignal : SignalBase => Bind<TSignal>().AsCached();

        public void Install<TInstaller>() where TInstaller : Installer => Instantiate<TInstaller>().InstallBindings();

        // --- Resolving -----------------------------------------------------------------------------------------
        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));

        public object Resolve(Type contractType) => ResolveCore(contractType, null, false, null);

        public TContract ResolveId<TContract>(object identifier) => (TContract)ResolveCore(typeof(TContract), identifier, false, null);

        public TContract TryResolve<TContract>() where TContract : class => (TContract)ResolveCore(typeof(TContract), null, true, null);

        public List<TContract> ResolveAll<TContract>()
        {
            var list = new List<TContract>();
            foreach (object o in ResolveAllCore(typeof(TContract), null, null)) list.Add((TContract)o);
            return list;
        }

        internal bool HasBindingFor(Type contract)
        {
            for (DiContainer c = this; c != null; c = c.Parent)
                foreach (Binding b in c.Bindings)
                    if (b.Matches(contract, null, null)) return true;
            return false;
        }

        /// <summary>The nearest container with a matching binding provides; a List&lt;T&gt; with no binding of its own gets every T.</summary>
        internal object ResolveCore(Type type, object id, bool optional, Type injectee)
        {
            if (type == typeof(DiContainer) && id == null) return this;
            for (DiContainer c = this; c != null; c = c.Parent)
            {
                Binding match = c.FindBinding(type, id, injectee);
                if (match != null) return c.Provide(match, type);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object o in ResolveAllCore(type.GetGenericArguments()[0], id, injectee)) list.Add(o);
                return list;
            }
            if (optional) return type.IsValueType ? Activator.CreateInstance(type) : null;
            throw new ZenjectException("Unable to resolve type '" + type + "'" + (id != null ? " with ID '" + id + "'" : "")
                + (injectee != null ? " while building object with type '" + injectee + "'." : "."));
        }

        Binding FindBinding(Type type, object id, Type injectee)
        {
            var found = new List<Binding>();
            foreach (Binding b in Bindings)
                if (b.Matches(type, id, injectee)) found.Add(b);
            if (found.Count > 1)
            {
                // A binding with a condition overrides a plain one.
                List<Binding> conditional = found.FindAll(b => b.WhenInjectedInto != null);
                if (conditional.Count > 0) found = conditional;
            }
            if (found.Count > 1)
                throw new ZenjectException("Found multiple matches when only one was expected for type '" + type + "'" + (id != null ? " with ID '" + id + "'" : "")
                    + (injectee != null ? " while building object with type '" + injectee + "'." : "."));
            return found.Count == 1 ? found[0] : null;
        }

        internal List<object> ResolveAllCore(Type type, object id, Type injectee)
        {
            var all = new List<object>();
            for (DiContainer c = this; c != null; c = c.Parent)
                foreach (Binding b in c.Bindings.ToArray())
                    if (b.Matches(type, id, injectee)) all.Add(c.Provide(b, type));
            return all;
        }

        /// <summary>The instance a binding of this container gives for the contract, made and kept as its scope says.</summary>
        internal object Provide(Binding b, Type contract)
        {
            switch (b.Kind)
            {
                case BindKind.Instance:
                    InjectIfPending(b.Instance);
                    return b.Instance;
                case BindKind.NewPrefab:
                {
                    GameObject go;
                    if (b.Scope != BindScope.Transient && b.HasCached) go = (GameObject)b.Cached;
                    else
                    {
                        // Kept before its components are injected: they may resolve this same binding.
                        go = InstantiatePrefab(b.Prefab, b.Parent, made => { b.Cached = made; b.HasCached = true; });
                    }
                    Type wanted = b.Concrete ?? contract;
                    if (wanted == typeof(GameObject)) return go;
                    Component c = go.GetComponentInChildren(wanted, true);
                    if (c == null) throw new ZenjectException("Could not find component with type '" + wanted + "' on prefab '" + b.Prefab.name + "'");
                    return c;
                }
                case BindKind.Hierarchy:
                {
                    Object found = Object.FindObjectOfType(b.Concrete ?? contract);
                    if (found == null) throw new ZenjectException("Could not find component with type '" + (b.Concrete ?? contract) + "' in the scene hierarchy.");
                    InjectIfPending(found);
                    return found;
                }
                default:
                {
                    Type concrete = b.Concrete ?? contract;
                    switch (b.Scope)
                    {
                        case BindScope.Single:
                            var key = (concrete, b.ConcreteId);
                            if (_singletons.TryGetValue(key, out object single)) return single;
                            return InstantiateCore(concrete, null, o => _singletons[key] = o);
                        case BindScope.Cached:
                            if (b.HasCached) return b.Cached;
                            return InstantiateCore(concrete, null, o => { b.Cached = o; b.HasCached = true; });
                        default:
                            return InstantiateCore(concrete, null, null);
                    }
                }
            }
        }

        // --- Injecting -----------------------------------------------------------------------------------------
        public void Inject(object injectable) => InjectCore(injectable, null);

        /// <summary>Injected when this container starts, or earlier if something resolves it first.</summary>
        public void QueueForInject(object instance)
        {
            if (HasStarted) { Inject(instance); return; }
            s_Pending[instance] = this;
            _injectQueue.Add(instance);
        }

        internal static void InjectIfPending(object instance)
        {
            if (instance != null && s_Pending.TryGetValue(instance, out DiContainer owner))
            {
                s_Pending.Remove(instance);
                owner.Inject(instance);
            }
        }

        internal void FlushInjectQueue()
        {
            foreach (object o in _injectQueue.ToArray()) InjectIfPending(o);
            _injectQueue.Clear();
        }

        internal void InjectCore(object obj, List<object> args)
        {
            if (obj == null) return;
            s_Pending.Remove(obj);
            Type type = obj.GetType();
            InjectInfo info = InjectInfo.Of(type);
            foreach (InjectInfo.Member m in info.Members)
                m.Set(obj, ResolveMember(m.Type, m.Id, m.Optional, type, args));
            foreach (MethodInfo method in info.Methods)
                Call(() => method.Invoke(obj, ResolveParameters(method.GetParameters(), type, args)));
        }

        object ResolveMember(Type type, object id, bool optional, Type injectee, List<object> args)
        {
            if (args != null && id == null)
                for (int i = 0; i < args.Count; i++)
                    if (type.IsInstanceOfType(args[i]))
                    {
                        object arg = args[i];
                        args.RemoveAt(i);
                        return arg;
                    }
            return ResolveCore(type, id, optional, injectee);
        }

        object[] ResolveParameters(ParameterInfo[] parameters, Type injectee, List<object> args)
        {
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var attr = parameters[i].GetCustomAttribute<InjectAttributeBase>();
                bool optional = (attr != null && attr.Optional) || parameters[i].HasDefaultValue;
                values[i] = ResolveMember(parameters[i].ParameterType, attr?.Id, optional, injectee, args);
                if (values[i] == null && parameters[i].HasDefaultValue) values[i] = parameters[i].DefaultValue;
            }
            return values;
        }

        static object Call(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // --- Instantiating -------------------------------------------------------------------------------------
        public T Instantiate<T>() => (T)InstantiateCore(typeof(T), null, null);

        /// <summary>Extra arguments fill constructor and [Inject] parameters by type before the container is asked.</summary>
        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Instantiate(typeof(T), extraArgs);


        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs) => InstantiateCore(concreteType, ArgList(extraArgs), null);

        static List<object> ArgList(IEnumerable<object> extraArgs)
        {
            var list = new List<object>();
            if (extraArgs == null) return list;
            foreach (object o in extraArgs)
            {
                if (o == null) throw new ZenjectException("Cannot include null values when creating a zenject argument list because zenject has no way of deducing the type from a null value.");
                list.Add(o);
            }
            return list;
        }

        /// <summary>Constructor, then (after <paramref name="created"/> has seen it, so cycles through fields resolve) members.</summary>
        internal object InstantiateCore(Type type, List<object> args, Action<object> created)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ZenjectException("Type '" + type + "' is a UnityEngine.Object: it must be bound FromInstance or FromComponentInNewPrefab, or created with InstantiateComponent.");
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException("Unable to instantiate abstract type '" + type + "'.");
            ConstructorInfo ctor = InjectInfo.Of(type).Constructor;
            object obj;
            if (!s_Constructing.Add(type))
                throw new ZenjectException("Found circular dependency when creating type '" + type + "'.");
            try
            {
                obj = ctor == null ? Activator.CreateInstance(type)
                    : Call(() => ctor.Invoke(ResolveParameters(ctor.GetParameters(), type, args)));
            }
            finally { s_Constructing.Remove(type); }
            created?.Invoke(obj);
            // Extra arguments that no constructor parameter or [Inject] member takes stay in args
            // and are ignored in this stub, unlike Zenject, which throws when unnecessary
            // parameters are passed.
            InjectCore(obj, args);
            return obj;
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component => (T)InstantiateComponent(typeof(T), gameObject);

        public Component InstantiateComponent(Type componentType, GameObject gameObject)
        {
            Component c = gameObject.AddComponent(componentType);
            Inject(c);
            return c;
        }

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefab(prefab, null);

        /// <summary>A copy made inactive, every MonoBehaviour in it injected, then activated (so Awake sees its fields).</summary>
        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform) => InstantiatePrefab(prefab, parentTransform, null);

        GameObject InstantiatePrefab(Object prefab, Transform parentTransform, Action<GameObject> beforeInject)
        {
            GameObject source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("Invalid prefab given to InstantiatePrefab: " + (prefab == null ? "null" : prefab.name));
            bool wasActive = source.activeSelf;
            GameObject copy;
            if (wasActive) source.SetActive(false);
            try { copy = Object.Instantiate(source, parentTransform ?? DefaultParent, false); }
            finally { if (wasActive) source.SetActive(true); }
            beforeInject?.Invoke(copy);
            foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
            if (wasActive) copy.SetActive(true);
            return copy;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab) => InstantiatePrefabForComponent<T>(prefab, null);

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform)
        {
            GameObject go = InstantiatePrefab(prefab, parentTransform);
            object c = go.GetComponentInChildren(typeof(T), true);
            if (c == null) throw new ZenjectException("Could not find component with type '" + typeof(T) + "' on prefab '" + go.name + "'");
            return (T)c;
        }

        public GameObject InstantiatePrefabResource(string resourcePath) => InstantiatePrefabResource(resourcePath, null);

        public GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform)
        {
            var prefab = Resources.Load<GameObject>(resourcePath);
            if (prefab == null) throw new ZenjectException("Could not find prefab at resource location '" + resourcePath + "'.");
            return InstantiatePrefab(prefab, parentTransform);
        }

        // --- Lifecycle (driven by the contexts) -----------------------------------------------------------------
        internal readonly List<IInitializable> Initializables = new List<IInitializable>();
        internal readonly List<ITickable> Tickables = new List<ITickable>();
        internal readonly List<ILateTickable> LateTickables = new List<ILateTickable>();
        internal readonly List<IFixedTickable> FixedTickables = new List<IFixedTickable>();
        internal readonly List<IDisposable> Disposables = new List<IDisposable>();
        internal readonly List<ILateDisposable> LateDisposables = new List<ILateDisposable>();

        /// <summary>Resolves NonLazy bindings and every binding of a lifecycle interface (in binding order), then injects the queue.</summary>
        internal void ResolveRoots()
        {
            foreach (Binding b in Bindings.ToArray())
            {
                if (b.NonLazy) Provide(b, b.Contracts[0]);
                if (b.WhenInjectedInto != null) continue;
                foreach (Type contract in b.Contracts)
                {
                    if (contract == typeof(IInitializable)) AddOnce(Initializables, Provide(b, contract));
                    else if (contract == typeof(ITickable)) AddOnce(Tickables, Provide(b, contract));
                    else if (contract == typeof(ILateTickable)) AddOnce(LateTickables, Provide(b, contract));
                    else if (contract == typeof(IFixedTickable)) AddOnce(FixedTickables, Provide(b, contract));
                    else if (contract == typeof(IDisposable)) AddOnce(Disposables, Provide(b, contract));
                    else if (contract == typeof(ILateDisposable)) AddOnce(LateDisposables, Provide(b, contract));
                }
            }
            FlushInjectQueue();
            HasStarted = true;
        }

        static void AddOnce<T>(List<T> list, object item)
        {
            if (item is T t && !list.Exists(x => ReferenceEquals(x, t))) list.Add(t);
        }
    }

    /// <summary>What gets injected into a type: its constructor and its [Inject] members, base classes first.</summary>
    internal sealed class InjectInfo
    {
        internal sealed class Member
        {
            public Type Type;
            public object Id;
            public bool Optional;
            public Action<object, object> Set;
        }

        static readonly Dictionary<Type, InjectInfo> s_Cache = new Dictionary<Type, InjectInfo>();
        public ConstructorInfo Constructor;
        public readonly List<Member> Members = new List<Member>();
        public readonly List<MethodInfo> Methods = new List<MethodInfo>();

        public static InjectInfo Of(Type type)
        {
            if (s_Cache.TryGetValue(type, out InjectInfo info)) return info;
            info = new InjectInfo { Constructor = PickConstructor(type) };
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    var attr = f.GetCustomAttribute<InjectAttributeBase>();
                    if (attr != null) info.Members.Add(new Member { Type = f.FieldType, Id = attr.Id, Optional = attr.Optional, Set = f.SetValue });
                }
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    var attr = p.GetCustomAttribute<InjectAttributeBase>();
                    if (attr == null) continue;
                    MethodInfo setter = p.GetSetMethod(true);
                    FieldInfo backing = setter == null ? t.GetField("<" + p.Name + ">k__BackingField", flags) : null;
                    if (setter == null && backing == null) throw new ZenjectException("Property '" + p.Name + "' of '" + t + "' has [Inject] but no setter.");
                    info.Members.Add(new Member { Type = p.PropertyType, Id = attr.Id, Optional = attr.Optional,
                        Set = setter != null ? (o, v) => setter.Invoke(o, new[] { v }) : (Action<object, object>)backing.SetValue });
                }
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.IsDefined(typeof(InjectAttributeBase), true)) info.Methods.Add(m);
            }
            return s_Cache[type] = info;
        }

        /// <summary>The [Inject] constructor, else the only public one, else the public (or any) one with the most parameters.</summary>
        static ConstructorInfo PickConstructor(Type type)
        {
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (ConstructorInfo c in all)
                if (c.IsDefined(typeof(InjectAttributeBase), true)) return c;
            ConstructorInfo best = null;
            bool anyPublic = Array.Exists(all, c => c.IsPublic);
            foreach (ConstructorInfo c in all)
                if ((c.IsPublic || !anyPublic) && (best == null || c.GetParameters().Length > best.GetParameters().Length)) best = c;
            return best;
        }
    }
}
