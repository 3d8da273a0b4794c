/*
 * The pre-level booster loadout. Open records the level, as a LevelData or a text asset, and shows
 * the panel. When the optional UI state manager is present, Open also routes the back button to
 * Close and marks the booster-choice modal as open. ClickPlayButton runs and then clears any
 * one-shot play callbacks, gathers the boosters whose toggles are on, and loads the gameplay
 * scene. The same canvas also hosts the not-enough-booster panel.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class CanvasLoadoutBooster : MonoBehaviour
{
    [Inject] private ZenjectSceneLoader _sceneLoader;

    /// <summary>
    /// Optional, so this is null in scenes without that binding; each use below checks for null
    /// first.
    /// </summary>
    [Inject(Optional = true)] private GameplayUIStateManager _gameplayUIStateManager;

    [Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;

    private Canvas              _canvas;
    private TextAsset           _levelTextAsset;
    private LevelData           _levelData; // This will be null if we use _levelTextAsset

    public GameObject           panelLoadout;
    public Text                 textLevelName;

    /// <summary>
    /// Parallel to boosterData by index: toggleBoosters[i] selects boosterData[i], so boosterData
    /// needs at least as many entries as there are toggles.
    /// </summary>
    public ToggleBooster[]      toggleBoosters;
    public List<BoosterData> boosterData;

    public PanelNotEnoughBooster panelNotEnoughBooster;

    public UnityEvent           eventOnPlayClick;

    void Reset()
    {
        textLevelName   = transform.Find("Panel Container/Panel Level/Text Level Name").GetComponent<Text>();
    }

    private void Awake()
    {
        _canvas = GetComponent<Canvas>();
    }

    /// <summary>
    /// Clears the LevelData so that ClickPlayButton loads from the text asset. A non-null
    /// onPlayClicked is added to eventOnPlayClick and runs once, on the next Play click.
    /// </summary>
    public void Open(TextAsset levelTextAsset, UnityAction onPlayClicked=null)
    {
        _levelTextAsset = levelTextAsset;
        _levelData = null;
        textLevelName.text = _levelTextAsset.name;

        panelLoadout.SetActive(true);
        panelNotEnoughBooster.gameObject.SetActive(false);
        _canvas.enabled = true;

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
            _gameplayUIStateManager.currentModal = GameModal.DIALOG_BOOSTER_CHOOSE;
        }

        if (onPlayClicked != null)
        {
            eventOnPlayClick.AddListener(onPlayClicked);
        }
    }

    /// <summary>
    /// Clears the text asset; because ClickPlayButton checks _levelData first, this level is the
    /// one that gets loaded.
    /// </summary>
    public void Open (LevelData levelData, UnityAction onPlayClicked=null)
    {
        _levelTextAsset     = null;
        _levelData          = levelData;
        textLevelName.text  = _levelData.LevelName;
        
        panelLoadout.SetActive(true);
        panelNotEnoughBooster.gameObject.SetActive(false);
        _canvas.enabled = true;

        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
            _gameplayUIStateManager.currentModal = GameModal.DIALOG_BOOSTER_CHOOSE;
        }

        if (onPlayClicked != null)
        {
            eventOnPlayClick.AddListener(onPlayClicked);
        }
    }

    public void ClickPlayButton()
    {
        // The callbacks are invoked and then all removed, so each one runs only once even if the
        // panel is opened again.
        if (eventOnPlayClick != null)
        {
            eventOnPlayClick.Invoke();
            eventOnPlayClick.RemoveAllListeners();
        }

        int count       = toggleBoosters.Length;
        List<BoosterData> selectedBoosterDatas  = new List<BoosterData>();
        for (int i = 0; i < count; i++)
        {
            if (toggleBoosters[i].GetComponent<Toggle>().isOn == true)
            {
                selectedBoosterDatas.Add(boosterData[i]);
            }
        }

        // LevelData wins over the text asset. When neither is set, no scene is loaded.
        if (_levelData != null)
        {
            SceneLoaderWrapper.LoadGameplay(_sceneLoader, _levelData, selectedBoosterDatas);
        }
        else if (_levelTextAsset != null)
        {
            SceneLoaderWrapper.LoadGameplay(_sceneLoader, _levelTextAsset, selectedBoosterDatas);
        }
    }

    public void Refresh()
    {
        int count   = toggleBoosters.Length;
        for (int i = 0; i < count; i++)
        {
            toggleBoosters[i].Refresh();
        }
    }

    /// <summary>
    /// Undoes the back-button routing and the modal set by Open, goes back to the environment scene
    /// through the loading screen, and hides this canvas.
    /// </summary>
    public void Close()
    {
        if (_gameplayUIStateManager != null)
        {
            _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
            _gameplayUIStateManager.currentModal = GameModal.NONE;
        }
        
        SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);

        _canvas.enabled = false;
    }
    
    /// <summary>
    /// Hides the loadout panel and enables the canvas, because the not-enough panel lives on this
    /// same canvas. onCloseEvent is handed to the panel unchanged.
    /// </summary>
    public void OpenPanelNotEnoughBooster(Sprite boosterSprite, int cost, BoosterType boosterType, UnityAction onCloseEvent=null)
    {
        panelLoadout.SetActive(false);
        _canvas.enabled = true;
        panelNotEnoughBooster.gameObject.SetActive(true);

        panelNotEnoughBooster.SetBooster(boosterSprite, cost, boosterType, onCloseEvent);
    }

    private void OnBackButtonPressed()
    {
        Close();
    }
}
