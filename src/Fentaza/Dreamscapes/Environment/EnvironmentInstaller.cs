/*
 * InstallBindings declares the environment signals and binds the inspector settings objects by
 * their types. It then binds the environment services, the characters, the named transforms, the
 * decorate-edit prefabs and the current level into the scene container. Most services use
 * BindInterfacesAndSelfTo with AsSingle. The class and each interface it implements then resolve
 * to one shared instance.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Fentaza.Dreamscapes.Environment.Cinematic;
using Fentaza.Dreamscapes.Environment.UI;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Scene installer of the garden (04-Environment): the areas and decorations, the environment
    /// state machine and its states' controllers, the characters, the camera cinematics and the
    /// environment signals. The settings are the scene's and the data assets' values.
    /// </summary>
    public class EnvironmentInstaller : MonoInstaller<EnvironmentInstaller>
    {
        /// <summary>
        /// The Header attributes only group these fields in the inspector. Each settings object is
        /// bound by its own type in InstallSettings, so binding two of one type there would make a
        /// single injection of that type ambiguous.
        /// </summary>
        [Header("Areas and decorations")]
        public AreasManager.DataSettings areasDataSettings;
        public AreasManager.SceneSettings areasSceneSettings;
        public DecorationsManager.DataSettings decorationsDataSettings;
        public ParticlesController.DataSettings particlesDataSettings;
        public ParticlesController.SceneSettings particlesSceneSettings;
        public Transform cinematicTarget;

        [Header("States")]
        public EnvironmentStateDecorate.SceneSettings decorateSceneSettings;
        public EnvironmentStateEndDay.DataSettings endDayDataSettings;
        public EnvironmentStateDecorateEdit.DataSettings decorateEditDataSettings;
        public EnvironmentTutorialController.DataSettings tutorialDataSettings;
        public EnvironmentTutorialController.SceneSettings tutorialSceneSettings;
        public EnvironmentBoosterTutorialListener.SceneSettings boosterTutorialSceneSettings;

        [Header("Characters")]
        public PlayerMovementController player;
        public PlayerMovementController.DataSettings playerMovementDataSettings;
        public FairyMovement fairy;
        public Transform fairyTarget;
        /// <summary>
        /// Both NPC settings share one type, so they are not bound by type. Each is passed straight
        /// into its own NpcsController where the NpcsController bindings are made.
        /// </summary>
        public NpcsController.DataSettings gameNpcsDataSettings;
        public NpcsController.DataSettings cinematicsNpcsDataSettings;
        public NpcsQuestManager.DataSettings npcsQuestDataSettings;

        [Header("Camera and cinematics")]
        public NewCinematicsController.DataSettings cinematicsDataSettings;
        public NewCinematicsController.SceneSettings cinematicsSceneSettings;
        public EnvironmentCinematicDatabase cinematicDatabase;
        public EnvironmentCinematicAudioDatabase cinematicAudioDatabase;

        /// <summary>
        /// These are filled by the parent container before InstallBindings runs, and
        /// InstallBindings reads both of them.
        /// </summary>
        [Inject] private PlayerStateData playerStateData;
        [Inject] private LevelGoalModelLoader levelGoalModelLoader;

        public override void InstallBindings()
        {
            // Signals have to be declared in a container before anything there can subscribe to
            // them or fire them.
            InstallSignals();
            InstallSettings();

            Container.BindInterfacesAndSelfTo<QuestGateway>().AsSingle();

            // NonLazy builds this controller as soon as the container starts, even if nothing
            // injects it. The other AsSingle services are built when first asked for.
            Container.BindInterfacesAndSelfTo<EnvironmentController>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AreasManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<AreaLockController>().AsSingle();
            Container.BindInterfacesAndSelfTo<DecorationsManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<DecorationUtils>().AsSingle();
            Container.BindInterfacesAndSelfTo<ParticlesController>().AsSingle();

            Container.BindInterfacesAndSelfTo<EnvironmentStateHandler>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentStateFactory>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentQuestController>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentTutorialController>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentBoosterTutorialListener>().AsSingle();
            Container.BindInterfacesAndSelfTo<InteractableController>().AsSingle();
            Container.BindInterfacesAndSelfTo<DecorateEditController>().AsSingle();

            Container.BindInterfacesAndSelfTo<NewTransitionsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<NewCinematicsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<SlateCinematicsController>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentCinematicController>().AsSingle();
            Container.BindInterfacesAndSelfTo<EnvironmentSFXPlayer>().AsSingle();

            // The two instances are told apart only by id, so consumers ask for one with an Id of
            // "Game" or "Cinematics". An injection without an id matches neither.
            Container.Bind<NpcsController>().WithId("Game").FromInstance(new NpcsController(gameNpcsDataSettings));
            Container.Bind<NpcsController>().WithId("Cinematics").FromInstance(new NpcsController(cinematicsNpcsDataSettings));
            Container.BindInterfacesAndSelfTo<NpcsQuestManager>().AsSingle();
            // The scene's player and fairy components are bound as the existing instances, not new
            // copies, under their own component types.
            Container.BindInstance(player);
            Container.BindInstance(fairy);
            // Transform is bound twice, each under an id, so scene code must inject these with the
            // matching id.
            Container.Bind<Transform>().WithId("FairyTarget").FromInstance(fairyTarget);
            Container.Bind<Transform>().WithId("CinematicTarget").FromInstance(cinematicTarget);

            // The edit buttons are made from their prefab, one per finished decorate quest.
            Container.Bind<DecorateEditViewModel>().FromComponentInNewPrefab(decorateEditDataSettings.DecorateEditViewModelPrefab).AsSingle();
            // AsTransient makes each resolve, including each Factory.Create, instantiate a new
            // copy of the button prefab. The view model prefab is instantiated once and shared.
            Container.Bind<DecorateEditButton>().FromComponentInNewPrefab(decorateEditDataSettings.EditButtonPrefab).AsTransient();
            Container.Bind<DecorateEditButton.Factory>().AsSingle();

            Container.BindInterfacesAndSelfTo<EnvironmentSceneAchievementSystems>().AsSingle();
            Container.BindInterfacesAndSelfTo<AnalyticsDecorationEventListener>().AsSingle();

            // Runs WinLevelUIInstaller's bindings into this same container, so they can use
            // everything bound here.
            Container.Install<WinLevelUIInstaller>();

            // The loadout's level (UIOpenLoadout): the player's current one, null past the last level.
            Container.BindInstance(levelGoalModelLoader.GetLevelFromLevelNumber((int)playerStateData.level.Value));
        }

        void InstallSignals()
        {
            Container.DeclareSignal<SignalPlayerMovement>();
            Container.DeclareSignal<EnvironmentSignal.RewardDaySignal>();
            Container.DeclareSignal<EnvironmentSignal.DecorateBeginSignal>();
            Container.DeclareSignal<EnvironmentSignal.DecorateFinishSignal>();
            Container.DeclareSignal<EnvironmentSignal.DecorateStateBeginSignal>();
            Container.DeclareSignal<EnvironmentSignal.DecorateStateFinishSignal>();

            Container.DeclareSignal<EnvironmentTutorialSignals.SignalOnTriggerSequence>();
            Container.DeclareSignal<EnvironmentTutorialSignals.SignalOnTriggerStep>();
            Container.DeclareSignal<EnvironmentTutorialSignals.SignalTriggerTutorialStep>();
        }

        void InstallSettings()
        {
            Container.BindInstance(areasDataSettings);
            Container.BindInstance(areasSceneSettings);
            Container.BindInstance(decorationsDataSettings);
            // DecorationsManager.SceneSettings has no inspector field here, so a
            // default-constructed instance is bound in its place.
            Container.BindInstance(new DecorationsManager.SceneSettings());
            Container.BindInstance(particlesDataSettings);
            Container.BindInstance(particlesSceneSettings);
            Container.BindInstance(decorateSceneSettings);
            Container.BindInstance(endDayDataSettings);
            Container.BindInstance(decorateEditDataSettings);
            Container.BindInstance(tutorialDataSettings);
            Container.BindInstance(tutorialSceneSettings);
            Container.BindInstance(boosterTutorialSceneSettings);
            Container.BindInstance(playerMovementDataSettings);
            Container.BindInstance(npcsQuestDataSettings);
            Container.BindInstance(cinematicsDataSettings);
            Container.BindInstance(cinematicsSceneSettings);
            // The cinematic scene settings object is bound whole, and its Cinematics and
            // PanAndZoom members are bound too. Consumers can then inject those members directly
            // by their types.
            Container.BindInstance(cinematicsSceneSettings.Cinematics);
            Container.BindInstance(cinematicsSceneSettings.PanAndZoom);
            Container.BindInstance(cinematicDatabase);
            Container.BindInstance(cinematicAudioDatabase);
        }
    }
}
