/*
 * The pause menu. At Start it sets the music and SFX toggles from the saved audio settings and
 * updates their labels. Its public methods serve as button and toggle handlers: they return to the
 * environment scene, reload the current level, resume play, or switch music and SFX through the
 * audio manager.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasPauseGame : MonoBehaviour
{
    [Inject] private LevelData _levelData;
    [Inject] private GameController _gameController;
    [Inject] private ZenjectSceneLoader _sceneLoader;

    [Inject] private PlayerAudioSettingData playerAudioSettingData;
    
    private Canvas _canvas;

    public Toggle toggleMusic;
    public Toggle toggleSFX;

    void Reset()
    {
        toggleMusic = transform.Find("Panel Bottom/Toggle Music").GetComponent<Toggle>();
        toggleSFX   = transform.Find("Panel Bottom/Toggle SFX").GetComponent<Toggle>();
    }

    void Awake()
    {
        _canvas = GetComponent<Canvas>();
    }

    void Start()
    {
        InitToggle();
    }

    private void InitToggle()
    {
        toggleMusic.isOn = playerAudioSettingData.isMusicOn.Value;
        // The label is updated explicitly from the value just set, so it matches the stored
        // setting from the first frame.
        toggleMusic.GetComponent<ChangeTextOnToggle>().OnToggle(toggleMusic.isOn);
        toggleSFX.isOn = playerAudioSettingData.isSfxOn.Value;
        toggleSFX.GetComponent<ChangeTextOnToggle>().OnToggle(toggleSFX.isOn);
    }

    public void BackToSelectLevel()
    {
        SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
    }

    public void Retry()
    {
        RealRetry();
    }

    private void RealRetry()
    {
        // Reloads the same level with a null booster list, so no boosters are passed on a retry.
        SceneLoaderWrapper.LoadGameplay(_sceneLoader, _levelData, null);
    }

    /// <summary>
    /// Reverses CanvasGame.Pause: it hides this canvas and unpauses the game.
    /// </summary>
    public void Continue()
    {
        _canvas.enabled = false;
        _gameController.UnPauseGame();
    }

    public void ToggleMusic(bool isOn)
    {
        AudioControlManager.Instance.bgmManager.SetMusic(isOn);
    }
    
    public void ToggleSfx(bool isOn)
    {
        AudioControlManager.Instance.sfxManager.SetSFX(isOn);
    }

}
