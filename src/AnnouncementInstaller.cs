/*
 * Zenject installer for the announcement system. It declares the five config-stream signals and
 * binds the debugger, the config util and the service, each as one shared instance under its own
 * type and its interfaces.
 */
using Zenject;

public class AnnouncementInstaller : Installer<AnnouncementInstaller> {

    public override void InstallBindings() {
        // Zenject requires a signal to be declared before it is fired or subscribed.
        Container.DeclareSignal<InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Start_Signal>();
        Container.DeclareSignal<InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Progress_Signal>();
        Container.DeclareSignal<InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Success_Signal>();
        Container.DeclareSignal<InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Error_Signal>();
        Container.DeclareSignal<InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_End_Signal>();

        Container.BindInterfacesAndSelfTo<AnnouncementSystemDebugger>().AsSingle();

        // Config
        Container.BindInterfacesAndSelfTo<AnnouncementConfigUtil>().AsSingle();

        // Main Service
        Container.BindInterfacesAndSelfTo<AnnouncementService>().AsSingle();
    }
}
