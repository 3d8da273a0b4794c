/*
 * Binds win-level UI state and the reward system as singletons with interfaces, so Zenject runs
 * their lifecycle.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class GlobalWinLevelRewardInstaller : Installer<GlobalWinLevelRewardInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingUIWinLevelData>().AsSingle();
        Container.BindInterfacesAndSelfTo<GlobalWinLevelRewardSystem>().AsSingle();
    }
}
