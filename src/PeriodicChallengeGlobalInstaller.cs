using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class PeriodicChallengeGlobalInstaller : Installer<PeriodicChallengeGlobalInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<PeriodicChallengeSystem>().AsSingle();
    }
}
