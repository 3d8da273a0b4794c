// The UI framework as the scenes hold it: UIFrameworkInstaller's uiPrefab (UIModel, UIEventHandler, UIEvent) and
// a UIHierarchyGenerator whose UISettings lists the active scene's window groups.
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Zenject;

namespace Host.Scenes
{
    public static class UiFramework
    {
        /// <summary>Adds UIFrameworkInstaller to the scene's context and a UIHierarchyGenerator that builds the windows under
        /// "UI": UI/&lt;group name&gt;/&lt;window name&gt;.</summary>
        public static void Add(SceneContext context, string sceneName, EnumState defaultState, params WindowGroupStruct[] groups)
        {
            var installer = context.gameObject.AddComponent<UIFrameworkInstaller>();
            installer.uiPrefab = Engine.Prefab(() =>
            {
                var ui = new GameObject("UIFramework");
                ui.AddComponent<UIModel>().defaultState = defaultState;
                ui.AddComponent<UIEventHandler>();
                ui.AddComponent<UIEvent>();
                Build.Object<Dreamscapes.UI.DialogueUIController>("Dialogue", ui.transform);
                return ui;
            });
            context.Installers.Add(installer);

            var root = new GameObject("UI");
            root.AddComponent<Canvas>();
            root.AddComponent<CanvasCameraAssignHelper>();
            var generator = root.AddComponent<UIHierarchyGenerator>();
            generator.windowGroupParent_Environment = root.transform;
            generator.windowGroupParent_MatchThree = root.transform;
            generator.uiSettings = ScriptableObject.CreateInstance<UISettings>();
            generator.uiSettings.sceneWindowGroupStruct.Add(new SceneWindowGroupStruct
            {
                sceneName = sceneName,
                windowGroupList = new List<WindowGroupStruct>(groups),
            });
        }

        public static WindowGroupStruct Group(string name, params WindowStruct?[] windows)
        {
            var list = new List<WindowStruct>();
            foreach (WindowStruct? w in windows)
                if (w.HasValue) list.Add(w.Value);
            return new WindowGroupStruct { name = name, windowGroupPrefab = Engine.Prefab(() => new GameObject(name)), windowList = list };
        }

        /// <summary>A window prefab: a Canvas holding the window's component (null: not in the build, no window) and its
        /// UIWindowBehaviour for the state. It starts active, its Canvas on only if shownOnInit (the default state's
        /// windows); the UI state shows it.</summary>
        public static WindowStruct? Window(Type type, string name, EnumState state, bool shownOnInit = false,
            EnumWindowBehavior behavior = EnumWindowBehavior.Replace, Action<Component> setup = null)
        {
            if (type == null) return null;
            return new WindowStruct
            {
                windowPrefab = Engine.Prefab(() => Build.Object(type, name, null, c =>
                {
                    c.gameObject.AddComponent<Canvas>();
                    UIWindowBehaviour window = c as UIWindowBehaviour ?? c.gameObject.AddComponent<UIWindowBehaviour>();
                    window.state = state;
                    window.windowBehavior = behavior;
                    setup?.Invoke(c);
                }).gameObject),
                isEnabledOnInit = true,
                isCanvasEnabledOnInit = shownOnInit,
            };
        }
    }
}
