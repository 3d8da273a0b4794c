/*
 * Runs the pop-up offered when the player picks a booster they have none of. SetBooster fills it
 * for one booster, reads that booster's coin price from the game config, stores an optional close
 * callback and hooks the back button. ClickBuyButton either spends coins, adds the configured pack
 * to the player's boosters and moves to the reward screen, or sends the player to the IAP shop.
 * Close fires and clears the callbacks, drops the back-button hook and, when the panel was opened
 * from the loadout, pops the UI state.
 */
using DG.Tweening;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.Tutorial;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class GUIPanelNotEnoughBooster : MonoBehaviour, IResetAble
{
    [Inject]
    private GameConfigGetter gameConfigGetter;
    [InjectOptional]
    private CanvasGUILoadoutBooster _canvasLoadoutBooster;
    [InjectOptional]
    private GameplayUIStateManager _gameplayUIStateManager;
    [Inject]
    private DiContainer container;
    [InjectOptional]
    private UIEvent uIEvent;

    [Inject]
    private DiContainer _container;
    [Inject]
    private RewardSpriteData rewardSpriteData;
    [Inject]
    private ShovelBoughtSignal shovelBoughtSignal;
    [Inject]
    private IAPWindowOpenedSignal iapWindowOpenedSignal;
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private PlayerBoosterDataMutator playerBoosterDataMutator;
    [Inject]
    private BookKeepingRewardData bookKeepingRewardData;

    public Image boosterImage;
    public Text adviceText;
    public Button buttonBuy;
    public Text textCost;
    public UnityEvent eventOnClose;

    private BoosterData _boosterData;
    private BoosterType _boosterType;
    /// <summary>
    /// Coin price of the booster shown; set in SetBooster and charged in ClickBuyButton.
    /// </summary>
    private int cost;
    /// <summary>
    /// True when opened from the loadout, in which case Close pops the UI state.
    /// </summary>
    private bool fromLoadout;
    const string strRewardObtained = "Boosters Obtained";

    public void Reset()
    {
    }

    private void Start()
    {
        // Without an injected loadout canvas, searches the parent's children for one;
        // ClickBuyButton uses it after a purchase.
        if (_canvasLoadoutBooster == null)
        {
            _canvasLoadoutBooster =
                            transform.parent.GetComponentInChildren<CanvasGUILoadoutBooster>();
        }
    }

    public void SetBooster(BoosterData boosterData, bool fromLoadout,
                            UnityAction onCloseEvent = null)
    {
        _boosterData = boosterData;
        _boosterType = boosterData.boosterType;

        boosterImage.sprite = _boosterData.boosterIcon;
        // The advice text is a localized pattern with two slots: the pack size from the config and
        // the translated booster name.
        var text = string.Format(LocalizationWrapper.GetTranslation(
                "UI-new/more_hammer/window/advice", false),
                gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value,
                LocalizationWrapper.GetTranslation("Boosters/booster/" + boosterData.name));
        adviceText.text = text;

        // Only these four types get a price here; any other type keeps the cost left from the
        // previous SetBooster.
        if (_boosterData.boosterType == BoosterType.SHOVEL)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetShovelCoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.STRIPE_AREA)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster1CoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.RAINBOW)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster2CoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.DOUBLE_FLYING)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster3CoinCost().Value;
        }

        textCost.text = cost.ToString();
        buttonBuy.interactable = true;

        this.fromLoadout = fromLoadout;

        // Added to eventOnClose, which Close invokes and then empties, so a callback runs once per
        // SetBooster.
        if (onCloseEvent != null)
        {
            eventOnClose.AddListener(onCloseEvent);
        }

        // The back button closes this panel only from SetBooster until Close, which removes its
        // back-button listener.
        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
        }
    }

    public void Close()
    {
        if (fromLoadout)
        {
            uIEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PopState, EnumState.None);
        }

        // RemoveAllListeners clears the runtime listeners added in SetBooster; listeners set in
        // the Inspector stay.
        if (eventOnClose != null)
        {
            eventOnClose.Invoke();
            eventOnClose.RemoveAllListeners();
        }

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.currentModal = GameModal.NONE;
            _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
        }
    }

    public void ClickBuyButton()
    {
        // Enough coins: pay, then show the bought pack on the reward screen. Not enough: the panel
        // stays open and the IAP shop is pushed on top.
        if (playerStateDataMutator.IsCoinEnough(cost))
        {
            playerStateDataMutator.UseCoin(cost,
                    AnalyticsUtility.Booster_GetCoinUsageBooster(_boosterType));

            var amount = (int)
                    gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value;

            // The reward title and view data go into bookkeeping before the reward state is pushed
            // at the end of this branch.
            bookKeepingRewardData.SetRewardTitle(strRewardObtained);
            bookKeepingRewardData.SetRewardViewData(
                    rewardSpriteData.ConvertBoosterToRewardViewData(_boosterData, amount));

            // Shovels are added through their own call and also fire the shovel-bought signal;
            // every other type is added by booster type.
            if (_boosterType == BoosterType.SHOVEL)
            {
                playerBoosterDataMutator.AddShovel(amount);
                shovelBoughtSignal.Fire();
            }
            else
            {
                playerBoosterDataMutator.AddBoosterAmount(_boosterData.boosterType, amount);
            }

            // Turns the bought booster on in the loadout; Close then runs the caller's callback,
            // such as a toggle's Refresh.
            _canvasLoadoutBooster.SetBoosterOn(_boosterType);

            Close();
            if (uIEvent != null)
            {
                uIEvent.TriggerChangeActiveState(
                        EnumButtonBehavior.PushState, EnumState.MainMenu_Reward);
            }
        }
        else
        {
            iapWindowOpenedSignal.Fire(
                    AnalyticsUtility.IAP_GetIAPSourceForBooster(_boosterType));
            if (uIEvent != null)
            {
                uIEvent.TriggerChangeActiveState(
                        EnumButtonBehavior.PushState, EnumState.IAP_Shop);
            }
        }
    }

    private void OnBackButtonPressed()
    {
        Close();
    }
}
