/*
 * Binds one shared AppEnvironmentManager in Zenject, under its own type and each of its
 * interfaces.
 */
using UnityEngine;
using Zenject;

public class AppDevSetupInstaller : MonoInstaller<AppDevSetupInstaller>
{
	public override void InstallBindings()
	{
		Container.BindInterfacesAndSelfTo<AppEnvironmentManager>().AsSingle();
	}
}
