/*
 * Loadout toggle for one booster that shows its icon and owned amount. Turning it on with none
 * owned switches it back off and opens the purchase panel while hiding the booster container. The
 * panel calls Refresh when it closes, so the new amount shows.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ToggleBooster : MonoBehaviour
{
    [Inject] private GameEconomyConfig gameEconomyConfig;
    [Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;
    
    private Toggle _toggle;

    public BoosterData boosterData;
    public Image boosterIcon;
    public Text textAmount;
    public PanelNotEnoughBooster panelNotEnoughBooster;

    private void Reset()
    {
        boosterIcon = transform.Find("Background/Booster Icon").GetComponent<Image>();
        textAmount = transform.Find("Panel Amount/Text Amount").GetComponent<Text>();
    }

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
    }

    private void Start()
    {
        Refresh();
        _toggle.onValueChanged.AddListener(OnToggleValueChange);
    }

    public void Refresh()
    {
        boosterIcon.sprite = boosterData.boosterIcon;
        textAmount.text = playerBoosterDataMutator.GetBoosterAmount(boosterData.boosterType).ToString();
    }


    private void OnDestroy()
    {
        _toggle.onValueChanged.RemoveListener(OnToggleValueChange);
    }

    private void OnToggleValueChange(bool isOn)
    {
        // Setting isOn to false raises onValueChanged again with false, and this check ignores
        // that call.
        if (isOn && playerBoosterDataMutator.GetBoosterAmount(boosterData.boosterType) <= 0)
        {
            _toggle.isOn = false;
            if (panelNotEnoughBooster != null)
            {
                panelNotEnoughBooster.gameObject.SetActive(true);
                // Refresh is passed as the close callback, so the count redraws after a purchase
                // or a cancel.
                panelNotEnoughBooster.SetBooster(boosterData, Refresh);
                panelNotEnoughBooster.panelBoosterContainer.SetActive(false);
            }
        }
    }
}
