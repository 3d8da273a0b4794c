/*
 * Purchase panel for a booster the player has run out of. One SetBooster overload takes loadout
 * booster data and looks up the coin cost by type; the other takes a sprite and cost directly.
 * Both enable the buy button only when coins suffice, store an optional close callback and hook
 * the shared back button. Buying spends the coins, grants the configured pack amount and closes.
 * Closing either returns to the loadout booster list or closes the loadout canvas, depending on
 * which overload opened the panel.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class PanelNotEnoughBooster : MonoBehaviour
{
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private CanvasLoadoutBooster _canvasLoadoutBooster;
    [InjectOptional] private GameplayUIStateManager _gameplayUIStateManager;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    [Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;

    private BoosterData _boosterData;
    private BoosterType _boosterType;
    private int cost;
    private bool fromLoadout;

    public Image boosterImage;
    public Text textAmountBooster;
    public Button buttonBuy;
    public Text textCost;
    public GameObject panelBoosterContainer;
    public UnityEvent eventOnClose;

    private void Reset()
    {
        boosterImage = transform.Find("Booster Icon").GetComponent<Image>();
        textAmountBooster = transform.Find("Text Amount").GetComponent<Text>();
        buttonBuy = transform.Find("Button Buy").GetComponent<Button>();
        textCost = transform.Find("Button Buy/Text Cost").GetComponent<Text>();
    }

    /// <summary>
    /// ToggleBooster calls this after hiding panelBoosterContainer; setting fromLoadout makes Close
    /// show the container again.
    /// </summary>
    public void SetBooster(BoosterData boosterData, UnityAction onCloseEvent = null)
    {
        _boosterData = boosterData;
        _boosterType = boosterData.boosterType;
        boosterImage.sprite = _boosterData.boosterIcon;

        // The amount shown is the same config value ClickBuyButton grants, so the label and the
        // purchase stay in step.
        textAmountBooster.text = "X " + gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value;

        if (_boosterData.boosterType == BoosterType.SHOVEL)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetShovelCoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.STRIPE_AREA)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster1CoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.HORIZONTAL_TWIST)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster2CoinCost().Value;
        }
        else if (_boosterData.boosterType == BoosterType.DOUBLE_FLYING)
        {
            cost = (int)gameConfigGetter.GameConfig_Booster_GetBooster3CoinCost().Value;
        }

        textCost.text = cost.ToString();
        buttonBuy.interactable = playerStateDataMutator.IsCoinEnough(cost);
        fromLoadout = true;

        if (onCloseEvent != null)
        {
            eventOnClose.AddListener(onCloseEvent);
        }

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
        }
    }

    public void SetBooster(Sprite boosterSprite, int cost, BoosterType boosterType, UnityAction onCloseEvent = null)
    {
        this.cost = cost;
        this._boosterType = boosterType;
        boosterImage.sprite = boosterSprite;

        textAmountBooster.text = "X " + gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value;

        textCost.text = cost.ToString();
        buttonBuy.interactable = playerStateDataMutator.IsCoinEnough(cost);
        fromLoadout = false;

        if (eventOnClose != null && onCloseEvent != null)
        {
            eventOnClose.AddListener(onCloseEvent);
        }

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
        }
    }

    public void Close()
    {
        if (fromLoadout)
        {
            panelBoosterContainer.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            _canvasLoadoutBooster.Close();
        }

        // Listeners run once and are then removed, so each SetBooster call's callback fires only
        // on the next close.
        if (eventOnClose != null)
        {
            eventOnClose.Invoke();
            eventOnClose.RemoveAllListeners();
        }

        // Clears every listener on the shared back-button event, including ones other panels
        // added, and frees the modal slot.
        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.currentModal = GameModal.NONE;
            _gameplayUIStateManager.OnBackButtonEvent.RemoveAllListeners();
        }
    }

    public void ClickBuyButton()
    {
        playerStateDataMutator.UseCoin(cost);
        // Shovels are added through their own mutator call; every other type goes through
        // AddBoosterAmount by type.
        if (_boosterType == BoosterType.SHOVEL)
        {
            playerBoosterDataMutator.AddShovel((int)gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value);
        }
        else
        {
            playerBoosterDataMutator.AddBoosterAmount(_boosterType,
            (int)gameConfigGetter.GameConfig_Booster_GetBoosterAmountPurchase().Value);
        }

        Close();
    }

    private void OnBackButtonPressed()
    {
        Close();
    }
}
