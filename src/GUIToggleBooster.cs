/*
 * Shows one booster in the loadout as a toggle with its icon and count. Refresh draws the locked,
 * empty or stocked state from the player's booster data. Turning the toggle on with none in stock
 * turns it back off and opens the not-enough-booster panel, whose close callback is Refresh, so
 * the count updates after a purchase.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIToggleBooster : MonoBehaviour
{
    [Inject]
    private UIEvent uiEvent;
    [Inject]
    private GameEconomyConfig gameEconomyConfig;

    [InjectOptional]
    private GUIPanelNotEnoughBooster panelNotEnoughBooster;

    [Inject]
    private PlayerBoosterDataMutator playerBoosterDataMutator;

    private Toggle _toggle;

    public BoosterData boosterData;
    public Image boosterIcon;
    public Text textAmount;
    public Image plusIcon;
    public GameObject inactiveToggle;
    public GameObject activeToggle;
    public GameObject lockedToggle;
    public Sprite lockIcon;
    public CanvasGUILoadoutBooster canvasLoadoutBooster;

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
        // Falls back to a panel found under the loadout canvas's parent; if there is none, an
        // empty toggle just switches back off.
        if (panelNotEnoughBooster == null)
        {
            panelNotEnoughBooster =
                canvasLoadoutBooster.transform.parent.GetComponentInChildren<GUIPanelNotEnoughBooster>();
        }

        Refresh();
        _toggle.onValueChanged.AddListener(OnToggleValueChange);
    }

    private void OnDestroy()
    {
        _toggle.onValueChanged.RemoveListener(OnToggleValueChange);
    }

    public void Refresh()
    {
        var isUnlock = playerBoosterDataMutator.IsBoosterUnlock(boosterData.boosterType);

        if (isUnlock)
        {
            boosterIcon.sprite = boosterData.boosterIcon;
            var boosterAmount = playerBoosterDataMutator.GetBoosterAmount(boosterData.boosterType);
            textAmount.text = boosterAmount.ToString();

            // A count of 0 swaps the number for the plus icon.
            if (boosterAmount > 0)
            {
                textAmount.gameObject.SetActive(true);
                plusIcon.gameObject.SetActive(false);
            }
            else
            {
                textAmount.gameObject.SetActive(false);
                plusIcon.gameObject.SetActive(true);
            }

            if (lockedToggle != null)
            {
                lockedToggle.SetActive(false);
            }
            RefreshToggleActive(_toggle.isOn);
            _toggle.interactable = true;
        }
        else
        {
            // Locked: lock icon, both toggle visuals hidden and input off, so the player cannot
            // reach OnToggleValueChange.
            boosterIcon.sprite = lockIcon;
            inactiveToggle.SetActive(false);
            activeToggle.SetActive(false);

            if (lockedToggle != null)
            {
                lockedToggle.SetActive(true);
            }

            _toggle.interactable = false;
        }
    }

    public void SetActivate(bool on)
    {
        RefreshToggleActive(on);
        // Setting isOn raises OnToggleValueChange when the value changes, so switching on a
        // booster with none in stock is undone there and opens the panel.
        _toggle.isOn = on;
    }

    private void RefreshToggleActive(bool isOn)
    {
        inactiveToggle.SetActive(!isOn);
        activeToggle.SetActive(isOn);
    }

    private void OnToggleValueChange(bool isOn)
    {
        if (isOn)
        {
            if (playerBoosterDataMutator.GetBoosterAmount(boosterData.boosterType) <= 0)
            {
                // This assignment fires the listener again with false, which shows the inactive
                // visual.
                _toggle.isOn = false;

                if (panelNotEnoughBooster != null)
                {
                    uiEvent.TriggerChangeActiveState(
                            EnumButtonBehavior.PushState, EnumState.MoreHammer);
                    // Refresh is passed as the panel's close callback; fromLoadout true makes its
                    // Close pop the MoreHammer state pushed just above.
                    panelNotEnoughBooster.SetBooster(boosterData, true, Refresh);
                }
            }
            else
            {
                RefreshToggleActive(isOn);
            }
        }
        else
        {
            RefreshToggleActive(isOn);
        }
    }
}
