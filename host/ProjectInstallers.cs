// The start's ProjectContext: the project-wide installers of the game, with the serialized values the Unity
// project gives them. Installers are named by type: one whose file is not built yet is left out with a warning,
// so the start runs with whatever part of the game compiles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Zenject;

namespace Host
{
    public static class ProjectInstallers
    {
        static readonly Assembly Game = typeof(StartupLoader).Assembly;

        /// <summary>Fills ZenjectSetup.ProjectInstallers; call before the first scene loads.</summary>
        public static void Register()
        {
            List<object> list = ZenjectSetup.ProjectInstallers;
            list.Clear();

            // GlobalConstantInstaller is left out: it binds GameEconomyConfig a second time beside GlobalDataInstaller
            // (whose GameSettingManager loads the same Global Settings files).
            AddScriptable(list, "GlobalDataInstaller");
            AddScriptable(list, "AppBuildIdentifierInstaller", i => Set(i, "appBuildIdentifier", New("AppBuildIdentifier", ("appVersion", Application.version))));
            AddScriptable(list, "DialogueSettingsInstaller", i => Set(i, "dialogueSettings", New("Dreamscapes.Dialogue.Settings.DialogueSettings")));
            AddScriptable(list, "RewardInstaller", i => Set(i, "rewardSpriteData", RewardSprites()));
            AddScriptable(list, "MatchThreeGlobalAssetInstaller", i => Set(i, "goalObjectMapData", New("GoalSpriteMapData")));
            AddScriptable(list, "UISettingsInstaller", i => Set(i, "uiSettings", New("Fentaza.Dreamscapes.UI.UISettings")));

            AddMono(list, "GlobalInitInstaller");
            AddMono(list, "QuestDialogInstaller");
            AddMono(list, "CotcInstaller", i =>
            {
                Set(i, "cotcGameObject", Prefab("COTC", "CotcSdk.CotcGameObject"));
                Set(i, "cotcFacebook", Prefab("COTC Facebook"));
            });
            AddMono(list, "AdsInstaller", i => Set(i, "ironSourceSettings", New("AdsServiceSettings+IronSource",
                ("ironSourceEvents", Prefab("IronSourceEvents", "IronSourceEvents").GetComponent("IronSourceEvents")),
                ("ironSourcePauseHandler", Prefab("IronSourcePauseHandler", "IronSourcePauseHandler").GetComponent("IronSourcePauseHandler")))));
            AddMono(list, "AppStoreServicesInstaller");
            AddMono(list, "TTSDKInstaller", i => Set(i, "ttSdkPrefab", Prefab("TT-SDK")));
            AddMono(list, "LocalNotificationInstaller");
            AddMono(list, "SegmentedOfferInstaller");
            list.Add(typeof(GlobalSystemsInstaller));
        }

        internal static Type Find(string name)
        {
            Type type = Game.GetType(name);
            if (type == null)
                Debug.LogWarning("[ProjectContext] " + name + " is not built yet: left out");
            return type;
        }

        static void AddScriptable(List<object> list, string name, Action<object> setup = null)
        {
            Type type = Find(name);
            if (type == null) return;
            var installer = ScriptableObject.CreateInstance(type);
            installer.name = name;
            setup?.Invoke(installer);
            list.Add(installer);
        }

        static void AddMono(List<object> list, string name, Action<object> setup = null)
        {
            Type type = Find(name);
            if (type == null) return;
            list.Add((Func<GameObject, MonoInstaller>)(go =>
            {
                var installer = (MonoInstaller)go.AddComponent(type);
                setup?.Invoke(installer);
                return installer;
            }));
        }

        /// <summary>Sets a serialized field (public or [SerializeField]) by name.</summary>
        static void Set(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
        }

        /// <summary>A new object of the named type (a ScriptableObject is created as one), with fields set; null if the
        /// type is not built.</summary>
        static object New(string name, params (string field, object value)[] fields)
        {
            Type type = Game.GetType(name) ?? typeof(Engine).Assembly.GetType(name);
            if (type == null) return null;
            object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type);
            foreach (var (field, value) in fields)
                Set(o, field, value);
            return o;
        }

        /// <summary>A prefab (asset object) named so, holding a component of each named type that is built.</summary>
        static GameObject Prefab(string name, params string[] components)
        {
            return Engine.Prefab(() =>
            {
                var go = new GameObject(name);
                foreach (string c in components)
                {
                    Type type = Game.GetType(c) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(c)).FirstOrDefault(t => t != null);
                    if (type != null) go.AddComponent(type);
                }
                return go;
            });
        }

        /// <summary>The reward pictures: one blank sprite per reward kind (the art is not in the project).</summary>
        static object RewardSprites()
        {
            Type spriteData = Game.GetType("Fentaza.Dreamscapes.RewardSpriteData");
            Type prizeType = Game.GetType("Fentaza.Dreamscapes.IAPPrizeType");
            if (spriteData == null || prizeType == null) return null;
            var data = ScriptableObject.CreateInstance(spriteData);
            var entries = (System.Collections.IList)spriteData.GetField("rewardSprites").GetValue(data);
            Type entryType = spriteData.GetNestedType("RewardSprite");
            foreach (object kind in Enum.GetValues(prizeType))
                entries.Add(New(entryType.FullName, ("rewardType", kind), ("sprite", Resources.Load<Sprite>("Reward Sprites/" + kind))));
            return data;
        }
    }

    /// <summary>The game's Installer&lt;&gt;s that no installer of the game installs, joined to the ProjectContext.</summary>
    public class GlobalSystemsInstaller : MonoInstaller
    {
        static readonly string[] Installers =
        {
            "DailyRewardSystemInstaller", "DailyDealSystemInstaller", "SocialSystemInstaller", "GlobalWinLevelRewardInstaller",
            "GlobalWinStreakInstaller", "PeriodicChallengeGlobalInstaller", "CloudDataMigrationInstaller",
        };

        public override void InstallBindings()
        {
            foreach (string name in Installers)
            {
                Type type = ProjectInstallers.Find(name);
                if (type != null)
                    ((Installer)Container.Instantiate(type)).InstallBindings();
            }
        }
    }
}
