/*
 * Binds everything the initial load needs. It binds the login check with its five step signals,
 * then runs the patch, IAP schedule and announcement installers. It declares the overall progress
 * and error signals and binds InitialLoadSystem as a single instance, which injects the step
 * signals declared here and by those installers.
 */
using UnityEngine;
using Zenject;

public class InitialLoadInstaller : MonoInstaller<InitialLoadInstaller>
{
	public override void InstallBindings()
	{
		InstallCheckLoginSystem(Container);
		Installer<PatchSystemInstaller>.Install(Container);
		// The splash's level download reports on the patch signals just declared, which InitialLoadSystem listens to.
		Container.Bind<PatchLevelDataManifestSystem>().AsSingle();
		Installer<IAPScheduleInstaller>.Install(Container);
		Installer<AnnouncementInstaller>.Install(Container);
		// InitialLoadSystem fires these two, summing the step progress and passing on step errors.
		Container.DeclareSignal<InitialLoadSignal.Progress_Signal>();
		Container.DeclareSignal<InitialLoadSignal.Error_Signal>();
		// Nothing else declares the cloud-save step's error signal, which InitialLoadSystem listens to.
		Container.DeclareSignal<InitialLoadSignal.CloudSaveSystemSignal.ConfigStream_Error_Signal>();
		// BindInterfacesAndSelfTo also registers it as IInitializable and IDisposable, so Zenject
		// calls Initialize and Dispose, where it listens to and unlistens from the step signals.
		Container.BindInterfacesAndSelfTo<InitialLoadSystem>().AsSingle();
	}

	/// <summary>
	/// Static and taking the container as a parameter, so it can be called without an installer
	/// instance.
	/// </summary>
	public static void InstallCheckLoginSystem(DiContainer Container)
	{
		Container.DeclareSignal<InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Start_Signal>();
		Container.DeclareSignal<InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Progress_Signal>();
		Container.DeclareSignal<InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Success_Signal>();
		Container.DeclareSignal<InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Error_Signal>();
		Container.DeclareSignal<InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_End_Signal>();
		Container.BindInterfacesAndSelfTo<CheckLoginSystem>().AsSingle();
	}
}
