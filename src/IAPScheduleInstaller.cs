/*
 * Declares the five load-stage signals of the local IAP schedule config stream (start, progress,
 * success, error, end) and binds IAPScheduleSystem as one shared instance under its interfaces and
 * its own type.
 */
using Zenject;

public class IAPScheduleInstaller : Installer<IAPScheduleInstaller>
{
    public override void InstallBindings()
    {
        Container.DeclareSignal<InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Start_Signal>();
        Container.DeclareSignal<InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Progress_Signal>();
        Container.DeclareSignal<InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Success_Signal>();
        Container.DeclareSignal<InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Error_Signal>();
        Container.DeclareSignal<InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_End_Signal>();

        Container.BindInterfacesAndSelfTo<IAPScheduleSystem>().AsSingle();
    }
}
