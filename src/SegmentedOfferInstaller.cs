/*
 * Registers the segmented offer store, system, data adapter and condition evaluator as Zenject
 * singletons, binding the system through its interfaces so Initialize and Dispose run.
 */
using Zenject;

public class SegmentedOfferInstaller : MonoInstaller<SegmentedOfferInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<SegmentedOfferStore>().AsSingle();
        Container.BindInterfacesAndSelfTo<SegmentedOfferSystem>().AsSingle();
        Container.Bind<ISegmentedOfferDataAdapter>().To<SOLLERIOSegmentedOfferDataAdapter>().AsSingle();
        Container.Bind<ConditionEvaluator>().AsSingle();
    }
}
