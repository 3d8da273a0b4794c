// 04-Environment, the garden hub: its SceneContext with the scene's installers (EnvironmentInstaller,
// EnvironmentAudioInstaller, UIFrameworkInstaller), the camera with ProCamera2D, the sound hub, the player (a tap on the
// pathable ground walks it there, around the fence the A* grid treats as blocked) and the fairy, a small garden of two areas (a bench and a fountain in the first, an arch in the locked second, Amelia standing in the
// first) and the hub's windows: UI/MainMenu/HeaderWindow(Clone) (coin, star and life labels),
// UI/MainMenu/FooterWindow(Clone)/{playButton,questButton,editButton}, UI/MainMenu/QuestWindow(Clone)/buttonFinishQuest and the
// dialogue window UI/MainMenu/DialogWindow(Clone)/buttonHitArea, the loadout UI/MainMenu/LoadoutWindow(Clone) (a booster's
// "+" opens 05's pack offer, UI/MainMenu/MoreHammerWindow(Clone)), the lives
// and coming-soon windows, the coin shop UI/MainMenu/IAPShopWindow(Clone) (opened by the header's "+",
// HeaderWindow(Clone)/buttonAddCoin), the reward window, the notice window UI/MainMenu/ModalWindow(Clone) and the settings
// UI/Settings/SettingsWindow(Clone) (opened by HeaderWindow(Clone)/buttonSettings; see Services). The quests,
// dialogues and quest models are data under
// src/Resources (Quest/, Dialogue/, AssetBundles/Android/questdata/).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Com.LuisPedroFonseca.ProCamera2D;
using Dreamscapes.Dialogue;
using Dreamscapes.Quest;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.Environment.Cinematic;
using Fentaza.Dreamscapes.Environment.UI;
using Fentaza.Dreamscapes.Tutorial;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.UI.DataBinding;
using Pathfinding;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Zenject;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        const string QuestModels = "AssetBundles/Android/questdata/";

        public static void Register() => Engine.RegisterScene(Prod.ENVIRONMENT, Build04);

        static void Build04()
        {
            LoadWhatTheSplashLoads();

            var context = Build.Context(typeof(EnvironmentInstaller), typeof(EnvironmentAudioInstaller));
            var audio = context.GetComponent<EnvironmentAudioInstaller>();
            audio.audioFootStepMapPrefab = Engine.Prefab(() => new GameObject("AudioFootStepMap"));
            audio.audioEnvironmentObjectPrefab = Engine.Prefab(() => new GameObject("AudioEnvironmentObject"));

            Camera camera = Build.MainCamera();
            camera.orthographic = true;
            camera.orthographicSize = 5;
            camera.transform.position = new Vector3(0, 0, -10);
            camera.gameObject.AddComponent<ProCamera2D>();
            camera.gameObject.AddComponent<ProCamera2DTransitionsFX>();
            // The canvases' camera, which EnvironmentController assigns once the garden has faded in.
            new GameObject("UICamera-Environment").AddComponent<Camera>().enabled = false;
            Services.Music(Build.Object<AudioControlManager>("AudioControlManager"), "garden");

            var installer = context.GetComponent<EnvironmentInstaller>();
            Garden(installer, camera);
            Characters(installer);
            Cutscenes();

            UiFramework.Add(context, Prod.ENVIRONMENT, EnumState.MainMenu, UiFramework.Group("MainMenu",
                UiFramework.Window(typeof(HeaderUIViewController), "HeaderWindow", EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Hud(0f, 880f, Header)),
                UiFramework.Window(typeof(UIOpenLoadout), "FooterWindow", EnumState.MainMenu, true, setup: Hud(0f, -880f, Footer)),
                UiFramework.Window(typeof(QuestViewController), "QuestWindow", EnumState.Encyclopedia_Quest, setup: c => { CloseButton(c); QuestWindowTutorial(c); }),
                UiFramework.Window(typeof(UIWindowBehaviour), "NotEnoughStarsWindow", EnumState.Encyclopedia_NotEnoughDust, behavior: EnumWindowBehavior.Overlay, setup: NotEnoughStarsWindow),
                UiFramework.Window(typeof(TextDialogueAnimator), "DialogWindow", EnumState.MainMenu_Dialog, behavior: EnumWindowBehavior.Overlay),
                UiFramework.Window(typeof(DecorateWindowController), "DecorateWindow", EnumState.Decorate, setup: DecorateWindow),
                UiFramework.Window(typeof(EnvironmentEditModeWindowController), "EditModeWindow", EnumState.DecorateEdit, setup: EditModeWindow),
                UiFramework.Window(typeof(AreaRestoredWindowViewController), "AreaRestoredWindow", EnumState.MainMenu_AreaRestored, setup: AreaRestoredWindow),
                UiFramework.Window(typeof(DayCompleteWindowViewController), "DayCompleteWindow", EnumState.MainMenu_DayComplete, setup: DayCompleteWindow),
                UiFramework.Window(typeof(NewDayWindowViewController), "NewDayWindow", EnumState.MainMenu_NewDay, setup: NewDayWindow),
                UiFramework.Window(typeof(UIWindowBehaviour), "EmptyWindow", EnumState.Empty),
                UiFramework.Window(typeof(CanvasGUILoadoutBooster), "LoadoutWindow", EnumState.Generic_Loadout, behavior: EnumWindowBehavior.Overlay, setup: c => { Loadout(c); LoadoutTutorial(c); }),
                UiFramework.Window(typeof(LivesEventViewController), "LivesWindow", EnumState.Lives, behavior: EnumWindowBehavior.Overlay, setup: LivesWindow),
                UiFramework.Window(typeof(WatchAdsWindowViewController), "WatchAdsWindow", EnumState.WatchAds, behavior: EnumWindowBehavior.Overlay, setup: WatchAdsWindow),
                UiFramework.Window(typeof(WatchAdsBoosterWindowViewController), "WatchAdsBoosterWindow", EnumState.WatchAds_Booster, behavior: EnumWindowBehavior.Overlay, setup: WatchAdsBoosterWindow),
                UiFramework.Window(typeof(UIWindowBehaviour), "LivesWidgetWindow", EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Hud(-440f, 700f, LivesWidget)),
                UiFramework.Window(typeof(LivesInboxViewController), "LivesInboxWindow", EnumState.Lives_Inbox, behavior: EnumWindowBehavior.Overlay, setup: LivesInboxWindow),
                UiFramework.Window(typeof(AskSendLivesViewController), "AskSendLivesWindow", EnumState.Lives_AskSendLives, behavior: EnumWindowBehavior.Overlay, setup: AskSendLivesWindow),
                UiFramework.Window(typeof(UIWindowBehaviour), "ComingSoonWindow", EnumState.MainMenu_ComingSoon, behavior: EnumWindowBehavior.Overlay),
                ShopWindow(), MatchThreeScene.MoreHammerWindow(),
                UiFramework.Window(typeof(WidgetWindowViewController), "WidgetWindow", EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Hud(440f, 300f, WidgetWindow)),
                UiFramework.Window(typeof(IAPSpecialOfferWindowViewController), "SpecialOfferWindow", EnumState.IAP_SpecialOffer, behavior: EnumWindowBehavior.Overlay, setup: SpecialOfferWindow),
                UiFramework.Window(typeof(DailyDealWindowController), "DailyDealWindow", EnumState.DailyDeal, setup: DailyDealWindow),
                UiFramework.Window(typeof(RewardWindowViewController), "RewardWindow", EnumState.MainMenu_Reward, behavior: EnumWindowBehavior.Overlay, setup: RewardWindow),
                UiFramework.Window(typeof(ModalWindowViewController), "ModalWindow", EnumState.Modal, behavior: EnumWindowBehavior.Overlay),
                PeriodicChallengeWidgetWindow(), PeriodicChallengeWindow(), DownloadingLevelsWindow(), DownloadingLevelsFailedWindow(),
                UiFramework.Window(typeof(AnnouncementWindowViewController), "AnnouncementWindow", EnumState.MainMenu_Announcement, behavior: EnumWindowBehavior.Overlay),
                UiFramework.Window(typeof(RateUsWindowViewController), "RateUsWindow", EnumState.MainMenu_RateUs, behavior: EnumWindowBehavior.Overlay, setup: RateUsWindow),
                UiFramework.Window(typeof(UIWindowBehaviour), "EventWidgetWindow", EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Hud(-440f, 300f, EventWidgets)),
                UiFramework.Window(typeof(WinStreakWindowViewController), "WinStreakWindow", EnumState.WinStreak_Info, setup: WinStreakWindow),
                UiFramework.Window(typeof(WinLevelGownWindowViewController), "WinLevelProgressBar", EnumState.WinLevel_Progress_Bar, behavior: EnumWindowBehavior.Overlay, setup: WinLevelProgressBar),
                UiFramework.Window(typeof(WinLevelGownInfoWindowViewController), "WinLevelInfoWindow", EnumState.WinLevel_Info, behavior: EnumWindowBehavior.Overlay, setup: WinLevelInfoWindow)),
                UiFramework.Group("Settings", Services.Settings()));
            Build.Object<MainMenuWindowGroupViewController>("MainMenuWindowGroup");
        }

        /// <summary>Scene 04 started directly (no splash before it) is timed and loads what 02-Splash loads: the player
        /// data, the quest data bundle, the quests and the local offer schedule, then, once the ProjectContext has
        /// initialized (its DialogueSystem), the dialogues.</summary>
        static void LoadWhatTheSplashLoads()
        {
            DiContainer project = ProjectContext.Instance.Container;
            var questSystem = project.Resolve<QuestSystem>();
            if (questSystem.IsLoaded) return;
            // As SceneLoaderWrapper.LoadEnvironment does for the game's own loads of the scene (which started it already).
            if (!SceneLoaderWrapper.isLoading) SimpleStopwatch.Start(EnvironmentController.StopwatchKey);
            AssetBundles.AssetBundleManager.SetSourceAssetBundleDirectory("/AssetBundles/Android/");
            AssetBundles.AssetBundleManager.LoadAssetAsync("questdata", "A01-D01-01", typeof(QuestModel));
            // The player data's defaults come from the economy settings, which the ProjectContext loads when it starts,
            // after this scene is built.
            project.Resolve<GameSettingManager>().Initialize();
            project.Resolve<PlayerDataManager>().LoadLocalPlayerData();
            project.Resolve<BookKeepingLoadData>().playerDataLoadedProperly = true;
            questSystem.Init(null);
            // The schedule loader is the splash scene's (InitialLoadInstaller installs it).
            var splash = new DiContainer(project);
            IAPScheduleInstaller.Install(splash);
            splash.Resolve<IAPScheduleSystem>().LoadLocalIAPSchedule().Subscribe();
            new GameObject("SplashLoads").AddComponent<SplashLoads>();
        }

        /// <summary>Starts right after the SceneContext (which initializes the ProjectContext), before the scene's
        /// other objects.</summary>
        [DefaultExecutionOrder(-9998)]
        class SplashLoads : MonoBehaviour
        {
            void Start()
            {
                var dialogueSystem = ProjectContext.Instance.Container.Resolve<DialogueSystem>();
                dialogueSystem.Init(LocalizationLang.en_US, (ok, error) => dialogueSystem.SetLanguage(LocalizationLang.en_US));
            }
        }

        /// <summary>A window of the hub's HUD: its objects stand at that place from the screen's centre, so the garden's
        /// open middle takes taps and drags.</summary>
        static System.Action<Component> Hud(float x, float y, System.Action<Component> setup) => window =>
        {
            setup(window);
            Build.Fill(window, 0);
            foreach (Transform child in window.transform)
                child.localPosition += new Vector3(x, y, 0f);
        };

        /// <summary>Footer: Play opens the loadout (UIOpenLoadout), the quest button the quest window, the edit button
        /// the decorate-edit mode.</summary>
        static void Footer(Component footer)
        {
            Inspector.Wire(Button(footer.transform, "playButton").GetComponent<Button>().onClick, footer, nameof(UIOpenLoadout.OpenLoadoutWindow));
            StateButton(footer.transform, "questButton", EnumButtonBehavior.PushState, EnumState.Encyclopedia_Quest);
            ClickStep(footer.transform.Find("questButton").gameObject, FirstQuest, FirstQuest + "A");
            StateButton(footer.transform, "editButton", EnumButtonBehavior.PushState, EnumState.DecorateEdit);
        }

        /// <summary>The loadout (UI/MainMenu/LoadoutWindow(Clone)): showing it opens the loadout UIOpenLoadout left; the level's
        /// goals, a toggle per booster (boosterStripeArea, boosterRainbow, boosterDoubleFlying), buttonPlay and buttonClose.</summary>
        internal static void Loadout(Component window)
        {
            var loadout = (CanvasGUILoadoutBooster)window;
            Inspector.Wire(loadout.GetComponent<UIWindowBehaviour>().onWindowActive, loadout, "Open");
            loadout.goalPanelPrefab = Build.Prefab<GUIPanelGoalIntro>("PanelGoalIntro");
            loadout.toggleBoosters = new[] { ("boosterStripeArea", "Stripe Area"), ("boosterRainbow", "Rainbow"), ("boosterDoubleFlying", "Double Flying") }
                .Select(b => Build.Object<GUIToggleBooster>(b.Item1, loadout.transform, t =>
                {
                    t.gameObject.AddComponent<Toggle>();
                    t.boosterData = MatchThreeScene.Booster(b.Item2);
                    t.canvasLoadoutBooster = loadout;
                })).ToArray();
            Inspector.Wire(Button(loadout.transform, "buttonPlay").GetComponent<Button>().onClick, loadout, nameof(CanvasGUILoadoutBooster.ClickPlayButton));
            Inspector.Wire(Button(loadout.transform, "buttonClose").GetComponent<Button>().onClick, loadout, nameof(CanvasGUILoadoutBooster.Close));
            LoadoutRewardedVideo(loadout);
        }

        /// <summary>The decorate window: its controller (bound to the scene's container) and the view of its context,
        /// one toggle per variant under items, confirm and cancel.</summary>
        static void DecorateWindow(Component controller)
        {
            controller.gameObject.AddComponent<CanvasGroup>();
            Build.Bound(controller);
            Transform items = Build.Child(controller.transform, "items");
            items.gameObject.AddComponent<ToggleGroup>();
            var view = controller.gameObject.AddComponent<DecoratePreviewItemsView>();
            Set(view, "itemPrefab", Build.Prefab<Toggle>("DecorationItem", t => Build.Child(t.transform, "labelPrice").gameObject.AddComponent<Text>()).GetComponent<Toggle>());
            Set(view, "itemContainer", items);
            foreach (string button in new[] { "buttonConfirm", "buttonCancel" })
            {
                Button b = Button(controller.transform, button).GetComponent<Button>();
                Set(controller, button, b);
                Set(view, button, b);
            }
            DecorateWindowTutorial(controller);
            PanAndZoomOff(controller);
        }

        /// <summary>Header: the settings button opens the settings (Services); the "+" beside the coins opens the
        /// coin shop (reported to analytics as a top-bar open).</summary>
        static void Header(Component header)
        {
            StateButton(header.transform, "buttonSettings", EnumButtonBehavior.PushState, EnumState.Settings);
            GameObject plus = StateButton(header.transform, "buttonAddCoin", EnumButtonBehavior.PushState, EnumState.IAP_Shop);
            plus.AddComponent<TriggerOpenIAPWindowOnClick>().iapSource = AnalyticsConst.IAPSource.TOP_BAR;
        }

        /// <summary>The coin shop window (IAPShopWindow(Clone)) over the state that opens it: 04's, and the same in the scenes
        /// whose windows open the shop (05/07, 06).</summary>
        internal static WindowStruct? ShopWindow() =>
            UiFramework.Window(typeof(IAPShopWindowViewController), "IAPShopWindow", EnumState.IAP_Shop, behavior: EnumWindowBehavior.Overlay, setup: Shop);

        /// <summary>The rate-us window UI/MainMenu/RateUsWindow(Clone), which the hub's queue shows after a win at the rate-us
        /// levels until the player rates: buttonRate opens the store page and remembers the rating, buttonLater only closes it.</summary>
        static void RateUsWindow(Component window)
        {
            GameObject rate = StateButton(window.transform, "buttonRate", EnumButtonBehavior.PopState);
            Inspector.Wire(rate.GetComponent<Button>().onClick, window, nameof(RateUsWindowViewController.RateNow));
            StateButton(window.transform, "buttonLater", EnumButtonBehavior.PopState);
        }

        /// <summary>The coin shop: the packages its data holder lists (the store's products are
        /// src/Resources/IAPProductCatalog.json), an item per package under standardItemParent and bundleItemParent
        /// (IAPShopItem(Clone), a Button that buys it), and buttonClose.</summary>
        static void Shop(Component window)
        {
            var holder = window.GetComponent<IAPShopWindowDataShowHolder>();
            holder.standardPackageNormal = new List<IAPPrizeData> { Package("coins_500", (IAPPrizeType.COIN, 500)), Package("coins_1200", (IAPPrizeType.COIN, 1200)) };
            holder.bundlePackageNormal = new List<IAPPrizeData>
                { Package("bundle_starter", (IAPPrizeType.COIN, 1000), (IAPPrizeType.BOOSTER_RAINBOW, 2), (IAPPrizeType.BOOSTER_STRIPE_AREA, 2)) };
            var shop = (IAPShopWindowViewController)window;
            shop.standardItemPrefab = Build.Prefab<CoinShopViewController>("IAPShopItem", i => i.gameObject.AddComponent<Button>());
            shop.bundleItemPrefab = Build.Prefab<BundleShopViewController>("IAPShopItem", i =>
            {
                i.gameObject.AddComponent<Button>();
                i.rewardLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement");
            });
        }

        static IAPPrizeData Package(string productId, params (IAPPrizeType type, int amount)[] prizes) => new IAPPrizeData
        {
            productId = productId,
            iapPrizes = prizes.Select(p => new IAPPrize { RewardType = p.type, Amount = p.amount }).ToArray(),
        };

        static GameObject Button(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            return go;
        }

        /// <summary>A button that changes the UI state (a UIChangeStateButton as the scene sets it): pushes the state, or
        /// pops the top one.</summary>
        static GameObject StateButton(Transform parent, string name, EnumButtonBehavior behavior, EnumState state = EnumState.None)
        {
            GameObject go = Button(parent, name);
            var button = go.AddComponent<UIChangeStateButton>();
            button.buttonBehavior = behavior;
            button.state = state;
            return go;
        }

        /// <summary>The areas (from the area model), decorations, particles and the environment's data and
        /// settings.</summary>
        static void Garden(EnvironmentInstaller installer, Camera camera)
        {
            var world = new GameObject("Environment").transform;
            var questDatabase = ScriptableObject.CreateInstance<QuestDatabase>();
            var models = new List<QuestModel>();
            Set(questDatabase, "questModels", models);

            var areaModel = ScriptableObject.CreateInstance<AreaModel>();
            areaModel.AreaDatas = new List<AreaModel.AreaData>
            {
                AreaData("Garden", Vector3.zero, models, ("Bench", "A01-D01-01", new Vector3(2, 1)), ("Fountain", "A01-D01-02", new Vector3(-2, 1))),
                AreaData("Orchard", new Vector3(0, 6), models, ("Arch", "A02-D02-01", new Vector3(0, 6))),
            };
            // The end-of-day quest has no decoration of its own.
            models.Add(Model("A01-D01-03"));

            Set(installer.areasDataSettings, "areaModel", areaModel);
            Set(installer.areasSceneSettings, "areasContainer", Build.Child(world, "Areas"));
            Set(installer.decorationsDataSettings, "questDatabase", questDatabase);
            Set(installer.decorationsDataSettings, "decorationColliderDatabase", ScriptableObject.CreateInstance<DecorationColliderDatabase>());
            Set(installer.npcsQuestDataSettings, "questDatabase", questDatabase);

            var particlePositions = ScriptableObject.CreateInstance<ParticlePositionDatabase>();
            particlePositions.ParticlePosList = new List<ParticleQuestDecorationPair>();
            Set(installer.particlesDataSettings, "particlePositionDatabase", particlePositions);
            var pool = Build.Child(world, "ParticlesPool").gameObject.AddComponent<DynamicPoolManager>();
            Set(installer.particlesSceneSettings, "particlesPoolManager", pool);
            installer.cinematicTarget = Build.Child(world, "CinematicTarget");
            var ground = Build.Child(world, "Ground").gameObject;
            ground.layer = LayerMask.NameToLayer("Pathable");
            ground.AddComponent<BoxCollider>().size = new Vector3(40, 40, 0);
            // The A* grid over the garden (half-unit nodes); the fence below the spawn point blocks the nodes it covers.
            var fence = Build.Child(world, "Fence").gameObject;
            fence.layer = LayerMask.NameToLayer("Blocker");
            fence.transform.position = new Vector3(0, -2);
            fence.AddComponent<BoxCollider2D>().size = new Vector2(3, 0.5f);
            var grid = new GridGraph { is2D = true, center = Vector3.zero };
            grid.SetDimensions(40, 40, 0.5f);
            grid.collision.mask = LayerMask.GetMask("Blocker");
            new GameObject("Pathfinding").AddComponent<AstarPath>().data.gridGraph = grid;

            installer.endDayDataSettings.Rewards = new List<GenericReward> { new GenericReward { RewardType = IAPPrizeType.COIN, Amount = 250 } };
            Set(installer.decorateEditDataSettings, "decorateEditViewModelPrefab", Build.Prefab<DecorateEditViewModel>("DecorateEditButtons").GetComponent<DecorateEditViewModel>());
            Set(installer.decorateEditDataSettings, "editButtonPrefab", Build.Prefab<DecorateEditButton>("DecorateEditButton").GetComponent<DecorateEditButton>());
            Set(installer.decorateEditDataSettings, "environmentPoolManager", pool);
            Tutorials(installer);

            installer.cinematicsSceneSettings.Cinematics = camera.gameObject.AddComponent<ProCamera2DCinematics>();
            installer.cinematicsSceneSettings.PanAndZoom = camera.gameObject.AddComponent<ProCamera2DPanAndZoom>();
            var boundaries = installer.cinematicsSceneSettings.Boundaries = camera.gameObject.AddComponent<ProCamera2DNumericBoundaries>();
            boundaries.UseLeftBoundary = boundaries.UseRightBoundary = boundaries.UseBottomBoundary = boundaries.UseTopBoundary = true;
            boundaries.LeftBoundary = -8;
            boundaries.RightBoundary = 8;
            boundaries.BottomBoundary = -7;
            boundaries.TopBoundary = 11;
            installer.cinematicDatabase = ScriptableObject.CreateInstance<EnvironmentCinematicDatabase>();
            installer.cinematicAudioDatabase = ScriptableObject.CreateInstance<EnvironmentCinematicAudioDatabase>();
        }

        /// <summary>An area prefab holding one decoration per (name, quest, position); the quest's model gets the
        /// decoration's two variants.</summary>
        static AreaModel.AreaData AreaData(string name, Vector3 focus, List<QuestModel> models, params (string name, string questId, Vector3 position)[] decorations)
        {
            var prefab = Engine.Prefab(() =>
            {
                var area = new GameObject(name).AddComponent<Area>();
                area.PlayerSpawnPoint = focus;
                area.CameraFocusPoint = focus;
                area.NpcDatas.Add(new NpcsQuestManager.NpcData { Id = GameConstants.NpcId.Amelia, InitPosition = focus + new Vector3(1, -1), Direction = Fentaza.Dreamscapes.Direction.South });
                foreach (var d in decorations)
                {
                    QuestModel model = Model(d.questId);
                    model.DecorationModelsGroup = new List<QuestModel.StringDecorationModelsPair>
                    {
                        new QuestModel.StringDecorationModelsPair { Key = "Main", IsMain = true, Value = new List<DecorationModel> { Variant(d.name, 1), Variant(d.name, 2) } },
                    };
                    model.DecorationIcons = new List<Sprite> { Resources.Load<Sprite>("Decorations/" + d.name + "_1"), Resources.Load<Sprite>("Decorations/" + d.name + "_2") };
                    models.Add(model);

                    var decoration = new GameObject(d.name);
                    decoration.transform.SetParent(area.transform, false);
                    decoration.transform.localPosition = d.position - focus;
                    var state = new DecorationObject.QuestState { QuestModel = model, Group = "Main" };
                    Set(decoration.AddComponent<DecorationObject>(), "questStates", new List<DecorationObject.QuestState> { state });
                    Build.Child(decoration.transform, "Sprite").gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Decorations/" + d.name);
                }
                return area.gameObject;
            });
            return new AreaModel.AreaData { Area = prefab.GetComponent<Area>(), Addons = new List<GameObject>() };
        }

        static QuestModel Model(string questId) => Resources.Load<QuestModel>(QuestModels + questId);

        static DecorationModel Variant(string name, int variation)
        {
            var model = ScriptableObject.CreateInstance<DecorationModel>();
            model.name = model.FileName = name + "_" + variation;
            model.Category = name;
            model.SubCategory = variation.ToString();
            model.Variation = variation;
            model.DecorationObject = Engine.Prefab(() =>
            {
                var go = new GameObject(model.FileName);
                go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Decorations/" + model.FileName);
                return go;
            });
            return model;
        }

        /// <summary>The player (walks where the ground is tapped), the fairy following it, and Amelia's prefab.</summary>
        static void Characters(EnvironmentInstaller installer)
        {
            var player = new GameObject("Player");
            player.AddComponent<IsoTransform>();
            player.AddComponent<Seeker>();
            Character(player.transform);
            var pivot = Build.Child(player.transform, "FairyPivot");
            Set(player.AddComponent<WaypointAgentNew>(), "fairyPivot", pivot);
            installer.player = player.AddComponent<PlayerMovementController>();
            installer.fairyTarget = Build.Child(pivot, "FairyTarget");
            installer.fairyTarget.localPosition = new Vector3(-1, 1);

            var fairy = new GameObject("Fairy");
            fairy.transform.position = new Vector3(-1, 1);
            fairy.AddComponent<FollowTarget2D>().RotateTowardsTarget = true;
            fairy.AddComponent<BoxCollider2D>();
            fairy.AddComponent<FairyInteractablePicker>();
            installer.fairy = fairy.AddComponent<FairyMovement>();

            var npc = Engine.Prefab(() =>
            {
                var go = new GameObject("Amelia");
                go.AddComponent<IsoTransform>();
                Character(go.transform);
                Set(go.AddComponent<Npc>(), "id", GameConstants.NpcId.Amelia);
                // Tappable: a tap bounces her (InteractablePicker's DecorationTweener).
                go.layer = LayerMask.NameToLayer("Interactable");
                go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
                go.AddComponent<DecorationTweener>();
                go.AddComponent<InteractablePicker>();
                return go;
            }).GetComponent<Npc>();
            Set(installer.gameNpcsDataSettings, "npcs", new List<Npc> { npc });
            Set(installer.cinematicsNpcsDataSettings, "npcs", new List<Npc> { npc });
        }

        static void Character(Transform parent)
        {
            var body = Build.Child(parent, "Character").gameObject;
            body.AddComponent<SkeletonAnimation>();
            body.AddComponent<CharacterAnimatorEightDirection>();
        }

        /// <summary>Sets a serialized field (public or [SerializeField]) by name, as the inspector does.</summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
