/*
 * Binds the periodic challenge services as single instances, exposed through their interfaces as
 * well as their own types, and declares four of the periodic challenge signals.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class PeriodicChallengeGlobalInstaller : Installer<PeriodicChallengeGlobalInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<PlayerPeriodicChallengeDataContainer>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerPeriodicChallengeDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerLevelProgressSystem>().AsSingle();
        Container.DeclareSignal<PeriodicChallengeSignal.LevelChangedSignal>();
        Container.DeclareSignal<PeriodicChallengeSignal.PeriodicChallengeFinishedSignal>();
        Container.DeclareSignal<PeriodicChallengeSignal.PeriodicLevelCheckSignal>();
        Container.DeclareSignal<PeriodicChallengeSignal.PeriodicLevelCheckResultSignal>();
        // The challenge system is bound after the signal declarations.
        Container.BindInterfacesAndSelfTo<PeriodicChallengeSystem>().AsSingle();
    }
}
