/*
 * Drives the booster advice window. SetBooster must run first: it picks BUY or USE from the
 * player's stock, fills the icon, localized text and coin cost, and registers a close callback and
 * the back button. ClickBuyButton either closes straight away to use an owned booster, or spends
 * coins, adds boosters and then shows a reward screen; with too few coins it opens the IAP shop
 * instead. Close fires the advice response, runs the close callbacks once, pops this window's UI
 * state, pushes the loadout state and reopens the loadout booster GUI, switching the booster on
 * when buy is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;
using UI = Fentaza.Dreamscapes.UI;

public class CanvasGUIAdviceWindow : MonoBehaviour, IResetAble {
    [Inject] private LevelData _leveldata;
    [Inject] GameConfigGetter gameConfigGetter;
    [InjectOptional] GameplayUIStateManager _gameplayUIStateManager = null;
    [Inject] private QuitSystem _quitSystem;
    [Inject] private Fentaza.Dreamscapes.UI.UIEvent _uiEvent;
    [Inject] RewardSpriteData rewardSpriteData;

    [Inject] GlobalSignal.ShovelBoughtSignal shovelBoughtSignal;
    [Inject] GlobalSignal.IAPWindowOpenedSignal iapWindowOpenedSignal;
    [Inject] MatchThreeSignal.AdviceBoosterResponseSignal adviceResponseSignal;

    [Inject] PlayerStateDataMutator playerStateDataMutator;
    [Inject] PlayerBoosterData playerBoosterData;
    [Inject] PlayerBoosterDataMutator playerBoosterDataMutator;

    [Inject] BookKeepingRewardData bookKeepingRewardData;

    /// <summary>
    /// Title passed to the reward screen after a coin purchase succeeds.
    /// </summary>
    private const string strRewardObtained = "Boosters Obtained";

    #region Settings
    BoosterData _boosterData;
    BoosterType _boosterType;

    /// <summary>
    /// Set by SetBooster and kept between openings; a booster type outside the four priced ones
    /// leaves the previous value (0 before any pricing).
    /// </summary>
    int cost;
    #endregion

    #region Variables
    bool fromLoadout;

    /// <summary>
    /// Chosen in SetBooster; it picks the visible section, decides what the buy button does and is
    /// sent with the response signal.
    /// </summary>
    AdviceType adviceType;
    #endregion
    
    #region UI References
    public Image boosterImage;
    public Text informationText;
    public Button buttonBuy;
    public Text textCost;

    public GameObject buySection;
    public GameObject useSection;

    /// <summary>
    /// Listeners added by SetBooster are invoked on Close and then removed, so each opening's
    /// callback runs once.
    /// </summary>
    public UnityEngine.Events.UnityEvent eventOnClose;
    #endregion
    
    public void Reset() {
    }

    #region Public Functions
    /// <summary>
    /// Showing pushes the advice state onto the UI state stack; hiding pops the top state.
    /// </summary>
    public void SetCanvasActive(bool active) {
        if (active) {
            _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.MatchThree_Advice, new UI.ModalStruct());
        }
        else {
            _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PopState, UI.EnumState.None, new UI.ModalStruct());
        }
    }

    public void SetBooster(BoosterData boosterData, UnityEngine.Events.UnityAction onCloseEvent = null) {
        _boosterData = boosterData;
        _boosterType = boosterData.boosterType;

        int boosterCount = 0;
        // Shovel always goes to BUY, even when some are owned, because its count comes from
        // playerBoosterData.shovel rather than the booster amounts; for the others, 2 owned gives
        // USE and 0 gives BUY.
        if (_boosterType == BoosterType.SHOVEL) {
            // special case because shovel is not saved in boosterCount
            boosterCount = (int)playerBoosterData.shovel.Value;
            adviceType = AdviceType.BUY;
        }
        else {
            boosterCount = playerBoosterDataMutator.GetBoosterAmount(_boosterData.boosterType);
            if (boosterCount > 0) {
                adviceType = AdviceType.USE;
            }
            else {
                adviceType = AdviceType.BUY;
            }
        }

        RefreshBuyOrUseSection();
        
        // Set Icon Sprite
        boosterImage.sprite = _boosterData.boosterIcon;

        // Set Information Text
        informationText.text = LocalizationWrapper.GetTranslation("Boosters/advice/" + _boosterData.name);

        // Get Cost
        if (_boosterData.boosterType == BoosterType.SHOVEL) {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetShovelCoinCost().Value;
        } else if (_boosterData.boosterType == BoosterType.STRIPE_AREA) {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster1CoinCost().Value;
        } else if (_boosterData.boosterType == BoosterType.RAINBOW) {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster2CoinCost().Value;
        } else if (_boosterData.boosterType == BoosterType.DOUBLE_FLYING) {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster3CoinCost().Value;
        }

        textCost.text = cost.ToString();
        // Re-enabled on every opening so the button is usable for the new booster.
        buttonBuy.interactable = true;

        if(onCloseEvent != null)
        {
            eventOnClose.AddListener(onCloseEvent);
        }

        if (_gameplayUIStateManager != null)
        {
            // Lets the back button close without buying; Close removes this listener again.
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
        }
    }

    public void RefreshBuyOrUseSection() {
        if (adviceType == AdviceType.USE) {
            buySection.SetActive(false);
            useSection.SetActive(true);
        }
        else {
            buySection.SetActive(true);
            useSection.SetActive(false);
        }
    }

    /// <summary>
    /// Order matters: the response is fired and callbacks run before the UI state stack changes and
    /// the loadout GUI reopens.
    /// </summary>
    public void Close(bool buy) {
        adviceResponseSignal.Fire(buy, adviceType);

        if (eventOnClose != null) {
            eventOnClose.Invoke();
            // RemoveAllListeners drops only runtime listeners, so persistent ones set in the
            // Inspector stay on the event.
            eventOnClose.RemoveAllListeners();
        }

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.currentModal = GameModal.NONE;
            _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
        }

        SetCanvasActive(false);
        // After popping the advice state the loadout state is pushed, and the reopened loadout's
        // quit callback returns to the environment.
        _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.Generic_Loadout, new UI.ModalStruct());

        CanvasGUILoadoutBooster.OnGUIOpened(_leveldata, null, () => {
            _quitSystem.QuitToEnvironment();
        }, true);

        // Both the USE path and a successful purchase pass true, so the chosen booster is switched
        // on in the loadout.
        if (buy) {
            CanvasGUILoadoutBooster.OnSetBoosterOn(_boosterType);
        }
    }

    public void ClickBuyButton() {
        if (adviceType == AdviceType.USE) {
            Close(true);
        }
        else if (adviceType == AdviceType.BUY) {
            if (playerStateDataMutator.IsCoinEnough(cost)) {
                playerStateDataMutator.UseCoin(cost, AnalyticsUtility.Booster_GetCoinUsageBooster(_boosterType));
                // Each purchase adds the configured amount, whatever the booster type.
                int boosterAmount = (int)gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value;

                if (_boosterType == BoosterType.SHOVEL) {
                    // special case because for shovel only save in shovel booster data
                    playerBoosterDataMutator.AddShovel(boosterAmount);
                    shovelBoughtSignal.Fire();
                }
                else {
                    playerBoosterDataMutator.AddBoosterAmount(_boosterData.boosterType, boosterAmount);
                }

                // Notify results advice
                Close(true);

                bookKeepingRewardData.SetRewardTitle(strRewardObtained);
                bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertBoosterToRewardViewData(_boosterData, boosterAmount));

                if (_uiEvent != null)
                {
                    _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.MainMenu_Reward, new UI.ModalStruct());
                }
            }
            else {
                // With too few coins nothing is spent and the window stays open; the IAP shop is
                // pushed on top after the source is reported.
                iapWindowOpenedSignal.Fire(AnalyticsUtility.IAP_GetIAPSourceForBooster(_boosterType));

                _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.IAP_Shop, new UI.ModalStruct());
            }
        }
    }
    #endregion

    /// <summary>
    /// Back button counts as declining: Close(false) leaves the booster off.
    /// </summary>
    private void OnBackButtonPressed()
    {
        Close(false);
    }
}
