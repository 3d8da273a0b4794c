/*
 * Installs the game-wide services as single shared instances: the initializer, lives, asset
 * loading, image download, analytics, the global signal set and localization. The signal
 * declarations sit in a public static method that takes any DiContainer, so the same set can also
 * be declared outside this installer.
 */
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;

public class GlobalInitInstaller : MonoInstaller<GlobalInitInstaller>
{
    public override void InstallBindings()
    {
        // BindInterfacesAndSelfTo also binds every interface the class implements, so any Zenject
        // lifecycle interface it has, such as IInitializable or ITickable, is called on the one
        // instance.
        Container.BindInterfacesAndSelfTo<GameIniator>().AsSingle();

        Container.BindInterfacesAndSelfTo<LifeSystem>().AsSingle();
        // Runs another installer's bindings into this same container.
        Container.Install<AssetLoaderInstaller>();
        Container.Bind<ImageDownloader>().AsSingle();

        // Analytics: events built from the player data go out through the TT SDK's analytics.
        Container.Bind<IAnalyticsModule>().To<TTAnalyticsModule>().AsSingle();
        // AnalyticsService is bound by its concrete type alone, so no interface of it is exposed.
        Container.Bind<AnalyticsService>().AsSingle();
        // The listener's interfaces are bound too, so any lifecycle interface it implements is
        // driven by the container.
        Container.BindInterfacesAndSelfTo<AnalyticsEventListener>().AsSingle();

        // A signal has to be declared in a container before code resolved from that container or
        // its children can fire or subscribe to it.
        InstallGlobalSignals(Container);
        Container.Install<LocalizationInstaller>();
    }

    /// <summary>
    /// Only declares signal types and attaches no handlers. Subscribers connect wherever they
    /// inject the signals.
    /// </summary>
    public static void InstallGlobalSignals(DiContainer Container)
    {
        Container.DeclareSignal<CoinGetSignal>();
        Container.DeclareSignal<CoinUseSignal>();
        Container.DeclareSignal<ShovelBoughtSignal>();
        Container.DeclareSignal<ShovelUsedSignal>();
        Container.DeclareSignal<TutorialStartSignal>();
        Container.DeclareSignal<TutorialFinishedSignal>();
        Container.DeclareSignal<IncentAdsShowSignal>();
        Container.DeclareSignal<ForceAdsShowSignal>();
        Container.DeclareSignal<QuestFinishedSignal>();
        Container.DeclareSignal<QuestFinishedPendingSignal>();
        Container.DeclareSignal<IntroCutsceneBeginSignal>();
        Container.DeclareSignal<IntroCutsceneFinishedSignal>();
        Container.DeclareSignal<RefillLiveSignal>();
        Container.DeclareSignal<IAPWindowOpenedSignal>();
        Container.DeclareSignal<IAPOfferSignal>();
        Container.DeclareSignal<EncounterIAPSignal>();
        Container.DeclareSignal<IAPSuccessSignal>();
        Container.DeclareSignal<ClickLogSignal>();
        Container.DeclareSignal<OnApplicationFocusSignal>();
        Container.DeclareSignal<OnApplicationPauseSignal>();
        Container.DeclareSignal<OnApplicationQuitSignal>();
        // Signals nested in EnvironmentSignal are declared by their qualified names, alongside the
        // top-level ones.
        Container.DeclareSignal<EnvironmentSignal.ChangeDecorationSignal>();
        Container.DeclareSignal<EnvironmentSignal.DecorateEditSignal>();
        Container.DeclareSignal<GetRewardSignal>();
        Container.DeclareSignal<ClaimDailyRewardSignal>();
        Container.DeclareSignal<AnnouncementStartSignal>();
        Container.DeclareSignal<AnnouncementClickedSignal>();
        Container.DeclareSignal<PlayerPlayMatchThreeSignal>();
        Container.DeclareSignal<InitialLoadingStartSignal>();
        Container.DeclareSignal<InitialLoadingFinishSignal>();
        Container.DeclareSignal<SplashPlayButtonClickedSignal>();
        Container.DeclareSignal<FirstDialogueStartSignal>();
        Container.DeclareSignal<ClaimLifeSignal>();
        Container.DeclareSignal<InGameBoosterActivatedSignal>();
        Container.DeclareSignal<InGameBoosterUsedSignal>();
        Container.DeclareSignal<LoginFacebookSignal>();
        Container.DeclareSignal<SendSocialEventSignal>();
        Container.DeclareSignal<ReceiveSocialEventSignal>();
        Container.DeclareSignal<SaveLoadProgressSignal>();
        Container.DeclareSignal<SaveLoadFinishSignal>();
        Container.DeclareSignal<SaveLoadFailSignal>();
        Container.DeclareSignal<AnalyticsEventFireSignal>();
        Container.DeclareSignal<BoosterRewardedAdsSelectedSignal>();
        Container.DeclareSignal<BoosterRewardedAdsWatchSuccessfulSignal>();
        Container.DeclareSignal<LevelCheckStartSignal>();
        Container.DeclareSignal<LevelUpdateConditionSignal>();
        Container.DeclareSignal<LevelUpdateRetrySignal>();
        Container.DeclareSignal<PurchaseDailyDealSignal>();
    }
}
