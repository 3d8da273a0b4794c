// Stand-in for Zenject 5's Factory<T>: Create() makes a new T through the container that injected the factory.
using System;
using UnityEngine;

namespace Zenject
{
    public abstract class Factory<TValue>
    {
        [Inject] DiContainer _container = null;

        /// <summary>From the container's binding for TValue if it has one (e.g. FromComponentInNewPrefab().AsTransient()),
        /// else a new instance: a component on a new GameObject, or a constructed object.</summary>
        public virtual TValue Create()
        {
            Type type = typeof(TValue);
            if (_container.HasBindingFor(type)) return _container.Resolve<TValue>();
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(type.Name);
                if (_container.DefaultParent != null) go.transform.SetParent(_container.DefaultParent, false);
                return (TValue)(object)_container.InstantiateComponent(type, go);
            }
            return _container.Instantiate<TValue>();
        }
    }
}
