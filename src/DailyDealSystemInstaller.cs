/*
 * Registers the deal bookkeeping and the service as singletons under their interfaces too, so
 * Zenject runs their Initialize, Tick and Dispose.
 */
using UnityEngine;
using Zenject;

public class DailyDealSystemInstaller : Zenject.Installer<DailyDealSystemInstaller>
{
    public override void InstallBindings ()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingDailyDealData> ().AsSingle ();

        Container.BindInterfacesAndSelfTo<DailyDealService> ().AsSingle ();
    }
}
