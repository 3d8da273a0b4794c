/*
 * Registers the game's settings, player-data sections, book-keeping data and mutators with a
 * Zenject container, one shared instance per type, then adds the save listener, save queue and
 * cloud-save bindings. InstallBindings runs when Zenject uses this asset. The static helpers take
 * the container as a parameter, so other installers can run them against any container.
 * BindInterfacesAndSelfTo makes a type resolvable both as itself and through every interface it
 * implements, and all of these return the same instance.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

/// <summary>
/// CreateAssetMenu adds an entry under Installers in the Unity editor's create menu, so this
/// installer exists as an asset that a context can reference.
/// </summary>
[CreateAssetMenu(fileName = "GlobalDataInstaller", menuName = "Installers/GlobalDataInstaller")]
public class GlobalDataInstaller : ScriptableObjectInstaller<GlobalDataInstaller>
{    

    /// <summary>
    /// The three bindings after InstallGlobalData run only here and not from the static entry
    /// point. A container filled through InstallGlobalData alone therefore gets no event listener,
    /// save queue or cloud-save bindings.
    /// </summary>
    public override void InstallBindings()
    {
        InstallGlobalData(Container);
        Container.BindInterfacesAndSelfTo<PlayerDataEventListener>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerDataSaveQueueManager>().AsSingle();

        CloudSaveInstaller.Install(Container);
    }


    /// <summary>
    /// Calling this twice on one container registers every type twice, which makes a later
    /// single-instance resolve of any of those types ambiguous in Zenject.
    /// </summary>
    public static void InstallGlobalData(DiContainer Container)
    {
        #region GAME SETTING
        InstallGameSetting(Container);
        #endregion

        #region PLAYER DATA
        InstallPlayerData(Container);
        #endregion

        #region BOOK KEEPING
        InstallBookKeepingData(Container);
        #endregion

        #region MUTATOR
        InstallMutator(Container);
        #endregion
    }

    /// <summary>
    /// The order of bindings here does not decide construction order, because Zenject builds each
    /// single when it is first needed.
    /// </summary>
    public static void InstallGameSetting(DiContainer Container)
    {
        Container.BindInterfacesAndSelfTo<GameEconomyConfig>().AsSingle();
        Container.BindInterfacesAndSelfTo<GameAnalyticsConfig>().AsSingle();
        Container.BindInterfacesAndSelfTo<GameSettingManager>().AsSingle();
        MultiplierSystemInstaller.Install(Container);

        Container.BindInterfacesAndSelfTo<GameConfigGetter>().AsSingle();
        Container.BindInterfacesAndSelfTo<RewardClaimerSystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<RewardAmountClaimer>().AsSingle();
    }

    /// <summary>
    /// PlayerDataManager is bound in the same container as the nine section types, so it can
    /// receive those same singletons through injection.
    /// </summary>
    public static void InstallPlayerData(DiContainer Container)
    {
        Container.BindInterfacesAndSelfTo<PlayerStateData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerBoosterData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerQuestData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerDecorationData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerTutorialData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerAudioSettingData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerAnalyticsData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerIAPData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerSaveMetaData>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerDataManager>().AsSingle();
    }

    public static void InstallBookKeepingData(DiContainer Container)
    {
        Container.BindInterfacesAndSelfTo<BookKeepingDecorationData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingDialogueData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingQuestData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingPlayerData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingMatchThreeData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingMatchThreeLoadData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingMatchThreeAnalyticsData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingTutorialData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingAdsData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingIAPData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingAnalyticsData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingMiscData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingLoadData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingRewardData>().AsSingle();
        Container.BindInterfacesAndSelfTo<BookKeepingUiData>().AsSingle();
    }

    /// <summary>
    /// There is one mutator per player-data section, matching the nine types in InstallPlayerData.
    /// </summary>
    public static void InstallMutator(DiContainer Container)
    {
        Container.BindInterfacesAndSelfTo<PlayerStateDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerBoosterDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerQuestDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerDecorationDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerTutorialDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerAudioSettingDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerAnalyticsDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerIAPDataMutator>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerSaveMetaDataMutator>().AsSingle();
    }
}
