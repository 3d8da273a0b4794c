// Builds objects from the game's types as a Unity scene or prefab holds them: each null serialized
// Component/GameObject reference of a game component gets a blank placeholder, a child named after the field
// holding the component the field's type names (so windows find their buttons and texts).
using System;
using System.Reflection;
using UnityEngine;
using Zenject;

namespace Host.Scenes
{
    public static class Build
    {
        static readonly Assembly Game = typeof(StartupLoader).Assembly;

        /// <summary>A new object holding a T: setup sets its real references first, then the rest get placeholders.</summary>
        public static T Object<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component =>
            (T)Object(typeof(T), name, parent, c => setup?.Invoke((T)c));

        public static Component Object(Type type, string name, Transform parent = null, Action<Component> setup = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            Component component = go.AddComponent(type);
            setup?.Invoke(component);
            Fill(component, 0);
            return component;
        }

        /// <summary>A prefab asset (outside every scene) holding a T.</summary>
        public static GameObject Prefab<T>(string name, Action<T> setup = null) where T : Component =>
            UnityEngine.StandIn.Engine.Prefab(() => Object(name, null, setup).gameObject);

        /// <summary>The scene's SceneContext with its installers, each a component on the context's object.</summary>
        public static SceneContext Context(params Type[] monoInstallers)
        {
            var go = new GameObject("SceneContext");
            SceneContext context = go.AddComponent<SceneContext>();
            foreach (Type t in monoInstallers)
                context.Installers.Add((MonoInstaller)go.AddComponent(t));
            return context;
        }

        public static Camera MainCamera()
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            return go.AddComponent<Camera>();
        }

        public static void Fill(Component component, int depth)
        {
            for (Type t = component.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(component) is UnityEngine.Object o && o != null) continue;
                    Type type = f.FieldType;
                    if (type == typeof(GameObject))
                        f.SetValue(component, Child(component.transform, f.Name).gameObject);
                    else if (type == typeof(Transform))
                        f.SetValue(component, Child(component.transform, f.Name));
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (type.Assembly != Game || depth < 3))
                    {
                        Component c = Child(component.transform, f.Name).gameObject.AddComponent(type);
                        if (type.Assembly == Game) Fill(c, depth + 1);
                        f.SetValue(component, c);
                    }
                }
        }

        /// <summary>A new empty object under parent.</summary>
        internal static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>A component bound by its type in the scene's container (ZenjectBinding), as the scene holds it.</summary>
        internal static void Bound(Component c) => Bound(c, "");

        internal static void Bound(Component c, string id)
        {
            var binding = c.gameObject.AddComponent<ZenjectBinding>();
            binding.Components = new[] { c };
            binding.Identifier = id;
        }
    }
}
