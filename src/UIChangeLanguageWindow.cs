/*
 * Shows a list of language rows and applies or discards the pending choice. Start loads every
 * LanguageData asset from the Resources folder and instantiates a row for each through the DI
 * container, so rows receive their injected services, all under one toggle group. Rows write the
 * selected code into the shared bookkeeping data. OK applies that code through the localization
 * system and raises onOKClickedEvent; close resets the pending code to the saved language and
 * raises onCloseClickedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class UIChangeLanguageWindow : MonoBehaviour
{
    [Inject]
    private DiContainer container;
    [Inject]
    private LocalizationSystem localizationSystem;
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private BookKeepingUiData bookKeepingUiData;

    private List<LanguageData> languageDataList;
    private System.Action okButtonAction;
    private System.Action closeButtonAction;

    public event Action onOKClickedEvent;
    public event Action onCloseClickedEvent;

    public Button buttonClose;
    public Button buttonOK;
    public GameObject changeLanguageLayoutElementPrefab;
    public Transform layoutElementContainer;
    public ToggleGroup toggleLanguageGroup;

    private void Awake()
    {
        if (toggleLanguageGroup == null)
        {
            toggleLanguageGroup = GetComponent<ToggleGroup>();
        }
    }

    private void Start()
    {
        okButtonAction = () => { onOKClickedEvent.SafeInvokeCallback(); };
        closeButtonAction = () => { onCloseClickedEvent.SafeInvokeCallback(); };
        InitLanguageData();
    }

    private void OnEnable()
    {
        buttonClose.onClick.AddListener(HandleOnCloseButtonClicked);
        buttonOK.onClick.AddListener(HandleOnOkButtonClicked);
        
    }

    private void OnDisable()
    {
        buttonClose.onClick.RemoveListener(HandleOnCloseButtonClicked);
        buttonOK.onClick.RemoveListener(HandleOnOkButtonClicked);
    }

    private void InitLanguageData()
    {
        languageDataList = Resources.LoadAll<LanguageData>("ScriptableObject/Language Data").ToList();
        int loop = languageDataList.Count;
        for (int i = 0; i < loop; i++)
        {
            AddLanguageData(languageDataList[i]);
        }
    }

    private void HandleOnCloseButtonClicked()
    {
        // The pending code goes back to the saved language, so a later OK does not apply a choice
        // made before closing.
        bookKeepingUiData.currentChosenLanguageCode = playerStateDataMutator.GetSafeCurrentLanguage();
        closeButtonAction.SafeInvokeCallback();
    }

    private void HandleOnOkButtonClicked()
    {
        localizationSystem.SetLanguage(bookKeepingUiData.currentChosenLanguageCode);
        okButtonAction.SafeInvokeCallback();
    }
    
    public void AddLanguageData(LanguageData languageData)
    {
        GameObject go = container.InstantiatePrefab(changeLanguageLayoutElementPrefab);
        var languageDataLayoutElement = go.GetComponent<UIChangeLanguageLayoutElement>();
        // The group is set before the data, so switching on the matching row happens under the
        // group, which keeps only one row on.
        languageDataLayoutElement.SetToggleGroup(toggleLanguageGroup);
        languageDataLayoutElement.SetLanguageData(languageData);
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position.
        languageDataLayoutElement.transform.SetParent(layoutElementContainer, false);
    }

}
