/*
 * One selectable language row: it shows a language's icon and name, and starts switched on when
 * the language matches the saved one. When switched on, it writes its language code into the
 * shared bookkeeping data as the pending choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;
using Zenject;

public class UIChangeLanguageLayoutElement : MonoBehaviour
{
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private BookKeepingUiData bookKeepingUiData;

    private LanguageData languageData;



    public Toggle toggleLanguage;
    public Image imageLanguageIcon;
    public Text textLanguageName;
    public GameObject activePanel;
    public GameObject inactivePanel;

    private void Awake()
    {
        if (toggleLanguage == null)
        {
            toggleLanguage = GetComponent<Toggle>();
        }
    }

    private void OnEnable()
    {
        toggleLanguage.onValueChanged.AddListener(HandleOnToggleLanguageValueChanged);
        

    }

    private void Disable()
    {
        toggleLanguage.onValueChanged.RemoveListener(HandleOnToggleLanguageValueChanged);
    }

    void HandleOnToggleLanguageValueChanged(bool value)
    {
        // The panels follow the toggle in both directions; only switching on records a choice.
        activePanel.SetActive(value);
        inactivePanel.SetActive(!value);

        if (!value)
        {
            return;
        }

        // A toggle changed before SetLanguageData has no code to record.
        if (languageData == null)
        {
            return;
        }
        bookKeepingUiData.currentChosenLanguageCode = languageData.languageCode;

    }

    public void SetToggleOn(bool value)
    {
        toggleLanguage.isOn = value;
    }

    public void SetLanguageData(LanguageData languageData)
    {
        this.languageData = languageData;
        imageLanguageIcon.sprite = languageData.languageIcon;
        textLanguageName.text = languageData.LanguageName;
        // Only the row for the already saved language starts on, so the window opens with the
        // current language selected.
        bool isOn = playerStateDataMutator.GetSafeCurrentLanguage().Equals(languageData.languageCode);
        SetToggleOn(isOn);
    }

    public void SetToggleGroup(ToggleGroup toggleGroup)
    {
        toggleLanguage.group = toggleGroup;
    }
}
