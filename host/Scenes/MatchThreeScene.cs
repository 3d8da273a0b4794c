// 05-Match-Three: a level's board, its systems and its UI. The level comes as SceneLoaderWrapper.LoadGameplay hands it
// (LevelData for MatchThreeSettingInstaller); loaded by name (the first argument), the scene hands level 1 on that way.
// The board's art is blank: tiles and cells are named objects with colliders on the stand-in's Tile and Grid layers.
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Zenject;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        const int TileLayer = 11, GridLayer = 12;
        static readonly string[] Colors = { "Red", "Blue", "Green", "Yellow", "Purple" };
        // Sorted by the tiles a match needs (MatchThreeAssets.GetExplosiveData): a line or a square of four, then five.
        static readonly string[] Explosives = { "Stripe", "Flying", "Area", "Rainbow" };

        public static void Register() => Engine.RegisterScene(Prod.GAMEPLAY, Build05);

        /// <summary>Starts a level as the debug level select does: the level files are read, SceneLoaderWrapper loads the
        /// scene with level N's file ("Data/LevelData/Level N").</summary>
        public static void Play(int level)
        {
            LevelDataContainer.ReloadLevel();
            SceneLoaderWrapper.LoadGameplay(new ZenjectSceneLoader(), LevelDataContainer.GetLevelTextFromLevelNumber(level));
        }

        /// <summary>The screen point (1080x1920) of a board cell, from the camera and MatchThreeSetting's layout.</summary>
        public static Vector2 CellOnScreen(int column, int row)
        {
            var setting = UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<MatchThreeSetting>();
            return Camera.main.WorldToScreenPoint(setting.GetTilePosition(column, row));
        }

        static void Build05() => BuildLevel(Prod.GAMEPLAY);

        /// <summary>05, or 07-Match-Three-Event (an event level: the event's header, result, lose and loadout windows,
        /// MatchThree.PeriodicChallenge.cs).</summary>
        static void BuildLevel(string scene)
        {
            if (!SceneLoaderWrapper.isLoading)
            {
                new GameObject("LevelStarter").AddComponent<LevelStarter>();
                return;
            }
            var context = Build.Context(typeof(MatchThreeInstaller), typeof(MatchThreeSystemsInstaller), typeof(GameplayUIInstaller));
            context.GetComponent<MatchThreeSystemsInstaller>().matchThreeAudioData.tileAudioClipDataSpawn = new List<TileAudioClipData>();
            Events(context.GetComponent<MatchThreeSystemsInstaller>());
            context.ScriptableObjectInstallers.Add(Resources.Load<MatchThreeSettingInstaller>("Installers/MatchThreeSettingInstaller"));
            context.ScriptableObjectInstallers.Add(ProjectInstallers.Scriptable<MatchThreeAssetsInstaller>(i => i.matchThreeAssets = Assets()));
            context.ScriptableObjectInstallers.Add(ProjectInstallers.Scriptable<MatchThreeGoalAssetInstaller>(i => i.goalObjectMapData = new GoalObjectMapData
            {
                defaultGoalObjectData = new GoalObjectData { popObjectPrefab = GoalPop(), basePopAnimator = Resources.Load<RuntimeAnimatorController>("GoalPop") },
                goalObjectDataList = new List<GoalObjectData>(),
            }));
            context.ScriptableObjectInstallers.Add(ProjectInstallers.Scriptable<SpecialInstaller>(i => i.specialSetting.enableTutorial = true));
            new GameObject("MatchThreeStateIniator").AddComponent<MatchThreeStateIniator>().initialGameState = GameState.ON_AFTER_START;
            Build.MainCamera();
            new GameObject("Tiles");
            Build.Bound(Build.Object<DynamicPoolManager>("DynamicPoolTile"), "DynamicPoolTile");
            Build.Bound(Build.Object<DynamicPoolManager>("DynamicPoolExplosion"), "DynamicPoolExplosion");
            Build.Bound(Build.Object<Hammer>("Hammer", null, h => Smasher(h.gameObject)));
            InGameBoosters(context);
            Build.Bound(Build.Object<SolutionTracker>("SolutionTracker"));
            Build.Bound(Build.Object<GoalObjectPool>("GoalObjectPool", null, p => p.goalObjectPopPrefab = GoalPop()));
            Build.Bound(Build.Object<BonusBombSpawner>("BonusBombSpawner", null,
                s => s.bonusBombParticlePrefab = Build.Prefab<BonusBombParticle>("BonusBombParticle")));
            Build.Bound(Build.Object(scene == Prod.GAMEPLAY ? typeof(HeaderUIViewController) : typeof(HeaderUIEventViewController), "HeaderWindow", null, h =>
            {
                h.gameObject.AddComponent<Canvas>();
                h.gameObject.AddComponent<Animator>();
                EventHeader(h);
            }));
            Audio();
            Services.PauseGame();

            UiFramework.Add(context, scene, EnumState.MatchThree_InGame, UiFramework.Group("MatchThree",
                EventResultWindow(scene), EventLoseWindow(scene), EventConfirmPlayOnWindow(scene),
                UiFramework.Window(scene == Prod.GAMEPLAY ? typeof(CanvasGUIResult) : null, "ResultWindow", EnumState.MatchThree_Result, setup: c =>
                {
                    Build.Bound(c);
                    ((CanvasGUIResult)c).buttonBackToEnvironment = Button(c, "buttonBackToEnvironment", nameof(CanvasGUIResult.BackToEnvironment));
                }),
                UiFramework.Window(typeof(GUIPanelPlayOn), "OutOfMovesWindow", EnumState.MatchThree_OutOfMoves, setup: OutOfMovesWindow),
                UiFramework.Window(typeof(CanvasGUIQuitMatchThree), "QuitWindow", EnumState.MatchThree_Quit, setup: QuitWindow),
                UiFramework.Window(typeof(CanvasGUITutorial), "HowToPlayWindow", EnumState.MatchThree_HowToPlay, setup: HowToPlayWindow),
                UiFramework.Window(typeof(CanvasGUIAdviceWindow), "AdviceWindow", EnumState.MatchThree_Advice, setup: AdviceWindow),
                MoreHammerWindow(),
                UiFramework.Window(scene == Prod.GAMEPLAY ? typeof(CanvasGUILoadoutBooster) : typeof(CanvasGUILoadoutEvent), "LoadoutWindow", EnumState.Generic_Loadout, setup: Loadout),
                EnvironmentScene.ShopWindow(),
                UiFramework.Window(scene == Prod.GAMEPLAY ? typeof(ModalWindowViewController) : null, "ModalWindow", EnumState.Modal, behavior: EnumWindowBehavior.Overlay),
                WinLevelProgressBar(),
                RewardWindow()));
            Build.Bound(GameObject.Find("UI").GetComponent<UIHierarchyGenerator>());
            Build.Bound(Build.Object<CanvasReshuffle>("CanvasReshuffle", null, c => c.gameObject.AddComponent<Animator>()));
            Build.Object<GUISuccessMessage>("SuccessMessage");
            Build.Bound(Build.Object<CanvasGUIGame>("CanvasGame", null, c =>
            {
                c.gameObject.AddComponent<Canvas>();
                c.goalPanelPrefab = Build.Prefab<GUIPanelGoal>("PanelGoal");
                // The hammer toggle's persistent OnValueChanged: CanvasGUIGame.DoToggleHammer.
                c.toggleHammer = Child<Toggle>(c.transform, "toggleHammer");
                c.shovelBoosterData = Booster("Shovel");
                Inspector.Wire(c.toggleHammer.onValueChanged, c, nameof(CanvasGUIGame.DoToggleHammer));
                HudButtons(c);
                BonusCoins(c);
            }));
            TutorialStepOverlay();
        }

        // --- Boosters -----------------------------------------------------------------------------------------

        /// <summary>A booster's smash: the Smash trigger plays a short clip whose event calls OnSmash, with its sound.</summary>
        static void Smasher(GameObject go)
        {
            var smash = new AnimatorState("Smash", 0.4f) { next = "Idle" };
            smash.events.Add(new KeyValuePair<float, string>(0.2f, "OnSmash"));
            AnimatorControllers.Define("Smasher", new AnimatorState("Idle"), smash);
            go.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Smasher");
            go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/smash");
        }

        /// <summary>The in-game boosters besides the hammer (the shovels), each bound as an IInGameBooster for
        /// InGameBoosterController, as the scene's bindings hold them.</summary>
        static void InGameBoosters(SceneContext context)
        {
            GameObject blast = Engine.Prefab(() => new GameObject("ShovelBlast"));
            var area = Build.Object<ShovelArea>("ShovelArea", null, a =>
            {
                Smasher(a.gameObject);
                a.ExplosionPrefab = Build.Prefab<ShovelAreaRadius>("ShovelAreaRadius", r => r.explosionParticle = blast);
            });
            var stripe = Build.Object<ShovelStripe>("ShovelStripe", null, a =>
            {
                Smasher(a.gameObject);
                a.ShovelStripeRadius = Build.Prefab<ShovelStripeRadius>("ShovelStripeRadius",
                    r => r.stripeBombRadiusPrefab = RadiusPrefab("Stripe"));
            });
            var boosters = context.gameObject.AddComponent<InGameBoosterBinding>();
            boosters.boosters = new IInGameBooster[] { area, stripe };
            context.Installers.Add(boosters);
            Build.Bound(Build.Object<InGameBoosterController>("InGameBoosterController"));
        }

        /// <summary>The scene's bindings of the shovels by their interface (ZenjectBinding's AllInterfaces).</summary>
        class InGameBoosterBinding : MonoInstaller
        {
            public IInGameBooster[] boosters;

            public override void InstallBindings()
            {
                foreach (IInGameBooster booster in boosters)
                    Container.Bind<IInGameBooster>().FromInstance(booster);
            }
        }

        /// <summary>Not enough boosters, MoreHammerWindow(Clone) (the hammer's shovels, or a loadout booster's "+": 05/07's, and
        /// the same beside the loadouts of 04 and 06): buttonBuy buys a pack for coins, buttonClose closes it.</summary>
        internal static WindowStruct? MoreHammerWindow() =>
            UiFramework.Window(typeof(GUIPanelNotEnoughBooster), "MoreHammerWindow", EnumState.MoreHammer, setup: c =>
            {
                Build.Bound(c);
                ((GUIPanelNotEnoughBooster)c).buttonBuy = Button(c, "buttonBuy", nameof(GUIPanelNotEnoughBooster.ClickBuyButton));
                Button(c, "buttonClose", nameof(GUIPanelNotEnoughBooster.Close));
            });

        /// <summary>The loadout for a retry: the level's goals, a toggle per booster (boosterStripeArea,
        /// boosterRainbow, boosterDoubleFlying), buttonPlay and buttonClose.</summary>
        static void Loadout(Component window)
        {
            var loadout = (CanvasGUILoadoutBooster)window;
            Build.Bound(loadout);
            loadout.goalPanelPrefab = Build.Prefab<GUIPanelGoalIntro>("PanelGoalIntro");
            loadout.toggleBoosters = new[]
            {
                Build.Object<GUIToggleBooster>("boosterStripeArea", loadout.transform, t => Toggle(t, loadout, "Stripe Area")),
                Build.Object<GUIToggleBooster>("boosterRainbow", loadout.transform, t => Toggle(t, loadout, "Rainbow")),
                Build.Object<GUIToggleBooster>("boosterDoubleFlying", loadout.transform, t => Toggle(t, loadout, "Double Flying")),
            };
            Button(loadout, "buttonPlay", nameof(CanvasGUILoadoutBooster.ClickPlayButton));
            Button(loadout, "buttonClose", nameof(CanvasGUILoadoutBooster.Close));
        }

        static void Toggle(GUIToggleBooster toggle, CanvasGUILoadoutBooster loadout, string booster)
        {
            toggle.gameObject.AddComponent<Toggle>();
            toggle.boosterData = Booster(booster);
            toggle.canvasLoadoutBooster = loadout;
        }

        public static BoosterData Booster(string name) => Resources.Load<BoosterData>("ScriptableObject/Booster Data/" + name);

        /// <summary>The sound hub and the match sounds: each pool holds one source with a clip.</summary>
        static void Audio()
        {
            Services.Music(Build.Object<AudioControlManager>("AudioControlManager"));
            Build.Bound(Build.Object<MatchPoolAudioControlSystem>("MatchPoolAudioControlSystem", null, m =>
            {
                foreach (var f in typeof(MatchPoolAudioControlSystem).GetFields())
                    if (f.FieldType == typeof(AudioPool)) f.SetValue(m, Pool(m.transform, f.Name));
                m.normalMatchSoundController = new GameObject("normalMatchSoundController").AddComponent<MatchSoundController>();
                m.normalMatchSoundController.transform.SetParent(m.transform, false);
                var levels = new AudioPool[5];
                for (int i = 0; i < levels.Length; i++) levels[i] = Pool(m.normalMatchSoundController.transform, "match " + (i + 1));
                m.normalMatchSoundController.matchLevelAudios = levels;
            }));
        }

        static AudioPool Pool(Transform parent, string name)
        {
            var pool = new GameObject(name).AddComponent<AudioPool>();
            pool.transform.SetParent(parent, false);
            var source = new GameObject("source").AddComponent<AudioSource>();
            source.transform.SetParent(pool.transform, false);
            source.clip = Resources.Load<AudioClip>("Audio/" + name);
            return pool;
        }

        // --- The board's assets -------------------------------------------------------------------------------

        static GameObject s_Tile, s_Chocolate, s_Grid, s_GoalPop;

        /// <summary>MatchThreeAssets, with the references the stand-in's JSON assets can't hold set on the loaded
        /// assets (Resources keeps them): each asset's prefab and sprite, each bomb's radius and colour sprites.</summary>
        static MatchThreeAssets Assets()
        {
            foreach (string color in Colors)
                Link(color, a => { a.dataPrefab = TilePrefab(); ((SpritedAssetData)a).dataSprite = Sprite(color); });
            Link("None", a => a.dataPrefab = TilePrefab());
            Link("Chocolate", a => { a.dataPrefab = ChocolatePrefab(); ((SpritedAssetData)a).dataSprite = Sprite("Chocolate"); });
            Link("Grid", a => { a.dataPrefab = GridPrefab(); ((SpritedAssetData)a).dataSprite = Sprite("Grid"); });
            Link("None Grid", a => a.dataPrefab = GridPrefab());
            SpecialAssets();
            var explosives = new List<ExplosiveData>();
            foreach (string name in Explosives)
            {
                GameObject prefab = ExplosivePrefab(name), radius = RadiusPrefab(name);
                Link(name, a =>
                {
                    var e = (ExplosiveData)a;
                    e.dataPrefab = prefab;
                    e.explosiveRadiusPrefab = radius;
                    e.explosiveColorSprite = new List<ExplosiveColorPair>();
                    foreach (string color in Colors)
                        e.explosiveColorSprite.Add(new ExplosiveColorPair { explosiveColorKey = Data(color), explosiveColorSprite = Sprite(name + " " + color) });
                });
                explosives.Add((ExplosiveData)Data(name));
            }
            return new MatchThreeAssets
            {
                tilePrefab = TilePrefab(),
                noneTileData = Data("None"),
                gridNone = (GridData)TileDataCenter.Instance.GetData<AbstractAssetData>("None Grid", false),
                explosives = explosives,
                particleGridGlowPrefab = GridGlow(),
            };
        }

        static TileData Data(string key) => TileDataCenter.Instance.GetData<TileData>(key, false);

        /// <summary>The game loads an asset as TileData (tiles) or AbstractAssetData (goals, cells): the stand-in keeps one
        /// object for each, so both get the references.</summary>
        static void Link(string key, Action<AbstractAssetData> link)
        {
            AbstractAssetData asAsset = TileDataCenter.Instance.GetData<AbstractAssetData>(key, false);
            link(asAsset);
            TileData asTile = Data(key);
            if (asTile != null && asTile != asAsset) link(asTile);
        }

        static Sprite Sprite(string name) => Resources.Load<Sprite>(name);

        static GameObject TilePrefab() => s_Tile != null ? s_Tile : s_Tile = Engine.Prefab(() => Tile<Tile>("Tile").gameObject);

        static GameObject ChocolatePrefab() => s_Chocolate != null ? s_Chocolate : s_Chocolate = Engine.Prefab(() => Tile<ChocolateTile>("Chocolate").gameObject);

        static GameObject ExplosivePrefab(string name) => Engine.Prefab(() =>
        {
            if (name != "Stripe") return Tile<ExplosiveTile>(name).gameObject;
            StripeExplosiveTile stripe = Tile<StripeExplosiveTile>(name);
            stripe.hStaffSpriteRenderer = Child<SpriteRenderer>(stripe.transform, "hStaff");
            stripe.vStaffSpriteRenderer = Child<SpriteRenderer>(stripe.transform, "vStaff");
            return stripe.gameObject;
        });

        /// <summary>A tile as the game's tile prefabs hold it: its sprite, a collider on the Tile layer, selection, sounds and
        /// the frame animator of this tile.</summary>
        static T Tile<T>(string name) where T : Tile
        {
            var go = new GameObject(name) { layer = TileLayer };
            go.AddComponent<BoxCollider2D>();
            T tile = go.AddComponent<T>();
            tile.spriteRenderer = go.AddComponent<SpriteRenderer>();
            TileFrameAnimator frame = go.AddComponent<TileFrameAnimator>();
            frame.tile = tile;
            tile.tileFrameAnimator = frame;
            go.AddComponent<TileSelectable>().tileFrameAnimator = frame;
            go.AddComponent<TileAudioController>();
            return tile;
        }

        static GameObject GridPrefab() => s_Grid != null ? s_Grid : s_Grid = Cell<GridTile>("Cell");

        /// <summary>A board cell as the grid prefabs hold it (setup sets the cell's own fields).</summary>
        static GameObject Cell<T>(string name, Action<T> setup = null) where T : GridTile => Engine.Prefab(() =>
        {
            var go = new GameObject(name) { layer = GridLayer };
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<SpriteRenderer>();
            T cell = go.AddComponent<T>();
            setup?.Invoke(cell);
            // The cell's border pieces (blank art), all on one child.
            GridBorder border = go.AddComponent<GridBorder>();
            var pieces = new GameObject("Border");
            pieces.transform.SetParent(go.transform, false);
            foreach (var f in typeof(GridBorder).GetFields())
                if (f.FieldType == typeof(SpriteRenderer)) f.SetValue(border, pieces.AddComponent<SpriteRenderer>());
            return go;
        });

        /// <summary>The blast a bomb sets off; the stripe's flies across the board as a kinematic body, the flying bomb's
        /// rocket up and down onto its target (marked while it flies).</summary>
        static GameObject RadiusPrefab(string name) => Engine.Prefab(() =>
        {
            var go = new GameObject(name + " Radius");
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            if (name == "Stripe")
            {
                var body = go.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                body.isKinematic = true;
                go.AddComponent<StripeBombRadius>();
            }
            else if (name == "Flying")
                go.AddComponent<FlyingBombRocket>().targetIndicatorParticle = Engine.Prefab(() => new GameObject("FlyingTarget"));
            else if (name == "Rainbow")
            {
                RainbowRadius rainbow = go.AddComponent<RainbowRadius>();
                rainbow.rainbowLinePrefab = Build.Prefab<RainbowLine>("RainbowLine", l => l.gameObject.AddComponent<LineRenderer>());
                rainbow.rainbowTrailEffectPrefab = Build.Prefab<RainbowTrailEffect>("RainbowTrail");
            }
            else go.AddComponent<ExplosionRadius>();
            return go;
        });

        /// <summary>A cell's glow: a short one-shot particle whose Stop Action turns it off, back to its pool.</summary>
        static GameObject GridGlow() => Engine.Prefab(() =>
        {
            var go = new GameObject("GridGlow");
            ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
            main.loop = false;
            main.duration = 0.5f;
            main.stopAction = ParticleSystemStopAction.Disable;
            return go;
        });

        /// <summary>The goal piece that flies from a matched tile to its goal panel: "Pop" plays, then OnAnimationEnd; its
        /// sounds on showing and arriving.</summary>
        static GameObject GoalPop()
        {
            if (s_GoalPop != null) return s_GoalPop;
            var pop = new AnimatorState("Pop", 0.3f) { next = "Idle" };
            pop.events.Add(new KeyValuePair<float, string>(0.3f, "OnAnimationEnd"));
            AnimatorControllers.Define("GoalPop", new AnimatorState("Idle"), pop);
            return s_GoalPop = Engine.Prefab(() =>
            {
                var go = new GameObject("GoalPop");
                go.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("GoalPop");
                GoalObjectPop p = go.AddComponent<GoalObjectPop>();
                p.goalObjectTransform = go.transform;
                p.spriteRenderer = go.AddComponent<SpriteRenderer>();
                GoalObjectAudio audio = go.AddComponent<GoalObjectAudio>();
                audio.audioClipOnSpawn = Resources.Load<AudioClip>("Audio/goal spawn");
                audio.audioClipOnArrive = Resources.Load<AudioClip>("Audio/goal arrive");
                return go;
            });
        }

        /// <summary>A button whose persistent OnClick call, as the scene stores it, is the named method of the window it sits in.</summary>
        static Button Button(Component window, string name, string method)
        {
            Button button = Child<Button>(window.transform, name);
            button.gameObject.AddComponent<Image>();
            Inspector.Wire(button.onClick, window, method);
            return button;
        }

        static T Child<T>(Transform parent, string name) where T : Component => Build.Child(parent, name).gameObject.AddComponent<T>();

        /// <summary>The scene loaded by name, without a level: level 1 is played.</summary>
        class LevelStarter : MonoBehaviour
        {
            void Start() => Play(1);
        }
    }
}
