/*
 * Wires a match-three scene: the camera, input, the board and its pool, the turn systems,
 * win/lose/quit handling, boosters, achievements, explosion physics and every scene-local signal.
 * Nearly every class is bound with BindInterfacesAndSelfTo and AsSingle, so each exists once per
 * scene container and the container drives any lifecycle interfaces it implements. Two signals are
 * declared with ids, and subscribers must name those ids to receive them.
 */
using UnityEngine;
using Zenject;

public class MatchThreeInstaller : MonoInstaller<MatchThreeInstaller>
{
    public override void InstallBindings()
    {
        // Camera.main is read once, while the bindings install, so a camera tagged MainCamera must
        // already be in the scene; otherwise null is bound. Request it with the id "MainCamera".
        Container.Bind<Camera>().WithId("MainCamera").FromInstance(Camera.main).AsSingle();

        Container.BindInterfacesAndSelfTo<PlayerInputController>().AsSingle();

        // Runs InjectContainerInstaller's bindings into this container before the signals and
        // systems below.
        Container.Install<InjectContainerInstaller>();
        // Both methods declare into this same container, so a signal from either is visible to
        // every system bound here.
        InstallSignal();
        InstallAdditionalSignals();

        Container.BindInterfacesAndSelfTo<MatchThreeIniator>().AsSingle();

        Container.BindInterfacesAndSelfTo<GameController>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeBoard>().AsSingle();
        Container.BindInterfacesAndSelfTo<BoardPool>().AsSingle();
        Container.BindInterfacesAndSelfTo<SmartBombController>().AsSingle();

		// The systems are bound after the board, the pool and the controllers. Zenject resolves
		// dependencies only when instances are created, so a system may still depend on a class
		// bound later in this method.
		InstallAllSystems();
        InstallSupportSystems();
        InstallMatchThreeExplosionPhysics();
		Container.BindInterfacesAndSelfTo<GameMechanicController>().AsSingle();

	}

    void InstallAllSystems()
    {
        #region Initialization
        // Each install creates a new, empty GameObject in the scene. Its CoroutineManager
        // component is the single instance injected wherever CoroutineManager is requested.
        GameObject coroutineManager = new GameObject("Coroutine Manager");
        Container.BindInstance(coroutineManager.AddComponent<CoroutineManager>()).AsSingle();

        Container.BindInterfacesAndSelfTo<TileSpawnerSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<SolutionCheckerSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<BonusBombSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<ReshuffleSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeRunningSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeBoardIniatorSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeBoardBorderIniatorSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeExplosionPoolIniator>().AsSingle();

        // Closes the Initialization region. The end-of-game and assist systems below are bound the
        // same way.
        Container.BindInterfacesAndSelfTo<BoosterSystem>().AsSingle();
        #endregion


        Container.BindInterfacesAndSelfTo<WinSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<LoseSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<QuitSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<AdviceSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeCostController>().AsSingle();

        Container.BindInterfacesAndSelfTo<HammerSuggestionSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<BombComboEffectManager>().AsSingle();

    }

    void InstallSignal()
    {
        Container.DeclareSignal<PlayerPickSignal>();
        Container.DeclareSignal<PlayerMoveSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.PlayerFirstMoveSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.PlayOnTriggerSignal>();

        Container.DeclareSignal<EndTurnSignal>();

        Container.DeclareSignal<RuleLimitChanged>();

        Container.DeclareSignal<GameStateBeforeSignal>();
        Container.DeclareSignal<GameStateSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.ReshuffleBeginSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.ReshuffleEndSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.BonusCoinSpawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.HammerSuggestionSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.BombComboExecutedSignal>();

        // Declared with an id, so a subscriber must inject it with that id, e.g. [Inject(Id =
        // "GridDespawned")]. A plain GridSignal request does not match it.
        Container.DeclareSignal<GridSignal>().WithId("GridDespawned");
        // GoalProgress takes a GoalObjectSignal and runs CheckGoalObject for every despawned goal
        // object the signal carries. It removes that listener once its progress reaches the
        // target.
        Container.DeclareSignal<GoalObjectSignal>().WithId("GoalObjectDespawned");

        Container.DeclareSignal<TutorialEndSignal>();
    }

    void InstallAdditionalSignals()
    {
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.EndPlaySignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.BombSpawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.BombDespawnedSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.BuyPlayOnSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.MatchThreeTutorialSequenceStartSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.MatchThreeTutorialSequenceFinishedSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.AdviceBoosterTriggeredSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.AdviceBoosterResponseSignal>();

        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.PlayerLoseSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.AddBonusMoveSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.UseBoosterRvSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.InitBoosterSpawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.SugarRushBeginSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.TileSpawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.TileDespawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.TileGatherSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.TilePickedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.ExplosiveTileSpawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.EntityDespawnedSignal>();
        Container.DeclareSignal<Fentaza.Dreamscapes.MatchThreeSignal.GoalRefreshSignal>();
    }

    void InstallSupportSystems()
    {
        Container.BindInterfacesAndSelfTo<MatchThreeSceneAchievementSystem>().AsSingle();
    }

    void InstallMatchThreeExplosionPhysics()
    {
        // The explosion signal and the ExplosionForce class that goes with it are declared and
        // bound together here.
        Container.DeclareSignal<ExplosionForceSignal>();
        Container.BindInterfacesAndSelfTo<ExplosionForce>().AsSingle();
    }
}
