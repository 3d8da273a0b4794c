// Stand-in for Zenject 5's fluent binders (Bind<T>().To<>().WithId().From*().As*().When*().NonLazy()) and the bindings they make.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    internal enum BindKind { New, Instance, NewPrefab, Hierarchy }

    internal enum BindScope { Transient, Cached, Single }

    /// <summary>One binding: its contracts, id, condition, how an instance is made and how long it is kept.</summary>
    internal sealed class Binding
    {
        public readonly DiContainer Container;
        public readonly List<Type> Contracts;
        public object Id;
        public Type Concrete;
        public BindKind Kind = BindKind.New;
        public BindScope Scope = BindScope.Transient;
        public object ConcreteId;
        public object Instance;
        public UnityEngine.Object Prefab;
        public Transform Parent;
        public Type WhenInjectedInto;
        public bool NonLazy;
        public bool HasCached;
        public object Cached;

        public Binding(DiContainer container, IEnumerable<Type> contracts)
        {
            Container = container;
            Contracts = new List<Type>(contracts);
        }

        public bool Matches(Type contract, object id, Type injectee)
        {
            return Contracts.Contains(contract) && Equals(Id, id)
                && (WhenInjectedInto == null || (injectee != null && WhenInjectedInto.IsAssignableFrom(injectee)));
        }
    }

    public class ConcreteIdBinderNonGeneric
    {
        internal readonly Binding Binding;

        internal ConcreteIdBinderNonGeneric(Binding binding) { Binding = binding; }

        public ConcreteIdBinderNonGeneric WithId(object identifier) { Binding.Id = identifier; return this; }

        public ConcreteIdBinderNonGeneric To<TConcrete>() { Binding.Concrete = typeof(TConcrete); return this; }


        public ConcreteIdBinderNonGeneric FromInstance(object instance)
        {
            foreach (Type contract in Binding.Contracts)
                if (instance != null && !contract.IsInstanceOfType(instance))
                    throw new ZenjectException("Invalid type given during bind command. Expected type '" + contract + "' and instead found '" + instance.GetType() + "'");
            Binding.Kind = BindKind.Instance;
            Binding.Instance = instance;
            return this;
        }

        /// <summary>The prefab is instantiated (and injected) on first resolve; each contract is a component found in it.</summary>
        public ConcreteIdBinderNonGeneric FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            if (prefab == null) throw new ZenjectException("Received null prefab during bind command for " + string.Join(", ", Binding.Contracts));
            Binding.Kind = BindKind.NewPrefab;
            Binding.Prefab = prefab;
            return this;
        }

        /// <summary>The component of the concrete type that the loaded scenes already hold, found on first resolve.</summary>
        public ConcreteIdBinderNonGeneric FromComponentInHierarchy() { Binding.Kind = BindKind.Hierarchy; return this; }

        public ConcreteIdBinderNonGeneric UnderTransform(Transform parent) { Binding.Parent = parent; return this; }

        public ConcreteIdBinderNonGeneric AsSingle() => AsSingle(null);

        /// <summary>One instance per concrete type (and identifier) in this container, shared by every binding that asks for it.</summary>
        public ConcreteIdBinderNonGeneric AsSingle(object concreteIdentifier)
        {
            Binding.Scope = BindScope.Single;
            Binding.ConcreteId = concreteIdentifier;
            return this;
        }

        public ConcreteIdBinderNonGeneric AsCached() { Binding.Scope = BindScope.Cached; return this; }

        public ConcreteIdBinderNonGeneric AsTransient() { Binding.Scope = BindScope.Transient; return this; }

        /// <summary>The binding is visible only when the object being injected is a T (or derives from it).</summary>
        public ConcreteIdBinderNonGeneric WhenInjectedInto<T>() { Binding.WhenInjectedInto = typeof(T); return this; }

        /// <summary>Resolved when the container starts instead of on first use.</summary>
        public ConcreteIdBinderNonGeneric NonLazy() { Binding.NonLazy = true; return this; }
    }
}
