/*
 * Binds LocalizationSystem as a single instance and declares the OnLocalizeSignal it fires on each
 * relocalize.
 */
using Zenject;
using Fentaza.Dreamscapes;

public class LocalizationInstaller : Installer<LocalizationInstaller>
{
	public override void InstallBindings ()
	{
		Container.BindInterfacesAndSelfTo<LocalizationSystem> ().AsSingle ();
		Container.DeclareSignal<OnLocalizeSignal>();
	}
}
