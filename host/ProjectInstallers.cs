// The start's ProjectContext: the project-wide installers of the game, with the serialized values the Unity
// project gives them.
using System;
using System.Collections.Generic;
using Dreamscapes.Dialogue.Settings;
using Fentaza.Analytics;
using Fentaza.Auth;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Fentaza.IAP;
using Fentaza.Leaderboard;
using UnityEngine;
using UnityEngine.StandIn;
using Zenject;

namespace Host
{
    public static class ProjectInstallers
    {
        /// <summary>Fills ZenjectSetup.ProjectInstallers; call before the first scene loads.</summary>
        public static void Register()
        {
            List<object> list = ZenjectSetup.ProjectInstallers;
            list.Clear();

            list.Add(Scriptable<GlobalDataInstaller>());
            list.Add(Scriptable<AppBuildIdentifierInstaller>(i => i.appBuildIdentifier = new AppBuildIdentifier { appVersion = Application.version }));
            list.Add(Scriptable<DialogueSettingsInstaller>(i => i.dialogueSettings = new DialogueSettings
            {
                languages = new List<string> { "en-US" }, currentLanguage = "en-US", actorPortraitDictionary = Portraits(),
            }));
            list.Add(Scriptable<RewardInstaller>(i => i.rewardSpriteData = RewardSprites()));
            list.Add(Scriptable<MatchThreeGlobalAssetInstaller>(i =>
            {
                i.goalObjectMapData = new GoalSpriteMapData { defaultGoalObjectData = new GoalObjectSpriteData(), goalObjectDataList = new List<GoalObjectSpriteData>() };
                i.winStreakAssetSetting = new WinStreakAssetSetting { rewardSprites = new WinStreakRewardSprite() };
                foreach (WinStreakRewardType kind in Enum.GetValues(typeof(WinStreakRewardType)))
                    i.winStreakAssetSetting.rewardSprites[kind] = Resources.Load<Sprite>("Win Streak Sprites/" + kind);
            }));
            list.Add(Scriptable<UISettingsInstaller>(i => i.uiSettings = ScriptableObject.CreateInstance<UISettings>()));

            // The TT SDK starts first: the Initialize of later installers' classes (analytics) uses it.
            list.Add(Mono<TTSDKInstaller>(i => i.ttSdkPrefab = TTSdk()));
            list.Add(Mono<GlobalInitInstaller>());
            list.Add(Mono<QuestDialogInstaller>());
            list.Add(Mono<CotcInstaller>(i =>
            {
                i.cotcGameObject = Engine.Prefab(() => new GameObject("COTC", typeof(CotcSdk.CotcGameObject)));
                i.cotcFacebook = Engine.Prefab(() => new GameObject("COTC Facebook"));
            }));
            list.Add(Mono<AdsInstaller>(i => i.ironSourceSettings = new AdsServiceSettings.IronSource
            {
                ironSourceEvents = Engine.Prefab(() => new GameObject("IronSourceEvents", typeof(IronSourceEvents))).GetComponent<IronSourceEvents>(),
                ironSourcePauseHandler = Engine.Prefab(() => new GameObject("IronSourcePauseHandler", typeof(IronSourcePauseHandler))).GetComponent<IronSourcePauseHandler>(),
            }));
            list.Add(Mono<AppStoreServicesInstaller>());
            list.Add(Mono<LocalNotificationInstaller>());
            list.Add(typeof(GlobalSystemsInstaller));
        }

        internal static ScriptableObjectInstaller Scriptable<T>(Action<T> setup = null) where T : ScriptableObjectInstaller
        {
            var installer = ScriptableObject.CreateInstance<T>();
            installer.name = typeof(T).Name;
            setup?.Invoke(installer);
            return installer;
        }

        static Func<GameObject, MonoInstaller> Mono<T>(Action<T> setup = null) where T : MonoInstaller =>
            go =>
            {
                var installer = go.AddComponent<T>();
                setup?.Invoke(installer);
                return installer;
            };

        /// <summary>The TT SDK prefab: the bug tracking (Bugsnag), the login (TTAuth over a COTC auth), the analytics
        /// (AppsFlyer), the leaderboards and achievements (Google Play games), the store (Unity IAP) and the title news
        /// (PlayFab; nothing in the game asks for them).</summary>
        static GameObject TTSdk() => Engine.Prefab(() =>
        {
            var go = new GameObject("TT-SDK");
            go.AddComponent<Fentaza.BugTracking.TTBugTracking>();
            go.AddComponent<TTAuth>().primaryAuthPrefab = Engine.Prefab(() => new GameObject("CotcAuth", typeof(CotcAuth)));
            go.AddComponent<TTAnalytics>().analyticsPrefabs = new[] { Engine.Prefab(() => new GameObject("AFAnalytics", typeof(AFAnalytics))) };
            go.AddComponent<TTLeaderboard>().leaderboardPrefab = Engine.Prefab(() => new GameObject("ULeaderboard", typeof(ULeaderboard)));
            go.AddComponent<TTIAP>().defaultModulePrefab = Engine.Prefab(() => new GameObject("UIAP", typeof(UIAP)));
            go.AddComponent<Fentaza.News.TTNews>().newsPrefab = Engine.Prefab(() => new GameObject("PFNews", typeof(Fentaza.News.PFNews)));
            return go;
        });

        /// <summary>The dialogue portraits: an actor's skeleton (blank: the art is not in the project) and the animation of
        /// each expression.</summary>
        static ActorDict Portraits()
        {
            var amelia = new ActorPortraitData { expressionDict = new ExpressionDict(), spineStruct = new SpineStruct { skeletonDataAsset = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>() } };
            amelia.spineStruct.skeletonDataAsset.name = "Amelia_Portrait";
            foreach (ActorExpression expression in Enum.GetValues(typeof(ActorExpression)))
                if (expression != ActorExpression.None) amelia.expressionDict[expression] = expression.ToString().ToLowerInvariant();
            return new ActorDict { ["Amelia"] = amelia };
        }

        /// <summary>The reward pictures: one blank sprite per reward kind (the art is not in the project).</summary>
        static RewardSpriteData RewardSprites()
        {
            var data = ScriptableObject.CreateInstance<RewardSpriteData>();
            foreach (IAPPrizeType kind in Enum.GetValues(typeof(IAPPrizeType)))
                data.rewardSprites.Add(new RewardSpriteData.RewardSprite { rewardType = kind, sprite = Resources.Load<Sprite>("Reward Sprites/" + kind) });
            return data;
        }
    }
}
