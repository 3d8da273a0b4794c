/*
 * Binds LocalNotificationService as a single instance; the static Install can bind it into any
 * given container.
 */
using Zenject;

public class LocalNotificationInstaller : MonoInstaller<LocalNotificationInstaller>
{
	public override void InstallBindings()
	{
		Install (Container);
	}

	public static void Install(DiContainer Container)
	{
		Container.BindInterfacesAndSelfTo<LocalNotificationService>().AsSingle();
	}
}
