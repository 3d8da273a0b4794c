/*
 * Registers the patch system and its helpers as single shared instances in the Zenject container.
 * It binds the debugger under its interfaces as well as itself and declares the five signals that
 * PatchSystem injects and fires.
 */
using UnityEngine;
using Zenject;

using SigName = InitialLoadSignal.PatchSystemSignal;

public class PatchSystemInstaller : Installer<PatchSystemInstaller>
{
	public override void InstallBindings()
	{
		Container.Bind<PatchSystem>().AsSingle();
		Container.Bind<PatchSystemConfigUtil>().AsSingle();
		Container.Bind<RemoteConfigValidator>().AsSingle();
		Container.Bind<LocalConfigManager>().AsSingle();
		Container.Bind<GameConfigMutator>().AsSingle();
		Container.Bind<SollerioCrypto>().AsSingle();

		Container.BindInterfacesAndSelfTo<PatchSystemDebugger>().AsSingle();

		// Each signal must be declared before PatchSystem's signal fields can be injected.
		Container.DeclareSignal<SigName.ConfigStream_Start_Signal>();
		Container.DeclareSignal<SigName.ConfigStream_Progress_Signal>();
		Container.DeclareSignal<SigName.ConfigStream_Success_Signal>();
		Container.DeclareSignal<SigName.ConfigStream_Error_Signal>();
		Container.DeclareSignal<SigName.ConfigStream_End_Signal>();
	}

}
