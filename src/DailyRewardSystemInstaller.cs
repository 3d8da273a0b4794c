/*
 * Registers the daily-reward data holder and service as single instances, also under their
 * interfaces, so Zenject calls the service's Initialize and Dispose.
 */
using TMPro;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

public class DailyRewardSystemInstaller : Installer<DailyRewardSystemInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingDailyRewardData>().AsSingle();
        Container.BindInterfacesAndSelfTo<DailyRewardService>().AsSingle();
    }
}
