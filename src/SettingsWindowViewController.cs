/*
 * Keeps the settings window's controls in step with the saved audio settings and the Facebook link
 * state, and passes the player's actions on. Every handler is attached in OnEnable and removed in
 * OnDisable, so nothing here reacts while the window object is disabled. Refresh runs when the
 * window becomes active, when the language changes, and on each login or logout. Toggle changes go
 * straight to the audio managers. The language button pushes a window above this one, and the
 * Facebook button fires a signal.
 */
using Fentaza.Auth;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The settings window (EnumState.Settings): the music and sound-effect toggles (the player's audio settings), the
/// language button (EnumState.ChangeLanguage, whose window closes back here), the Facebook button (LoginFacebookSignal:
/// the LoginFacebookViewController beside it logs in or out; its label follows the link and the language) and close.
/// </summary>
public class SettingsWindowViewController : MonoBehaviour
{
  private const string FacebookLoginTerm = "UI-new/settings/button/facebook-login";
  private const string FacebookLogoutTerm = "UI-new/settings/button/facebook-logout";

  [Inject]
  private UIEvent uiEvent;
  [Inject]
  private PlayerAudioSettingData playerAudioSettingData;
  [Inject]
  private LoginFacebookSignal loginFacebookSignal;
  [Inject]
  private UIChangeLanguageWindow changeLanguageWindow;
  [Inject]
  private OnLocalizeSignal onLocalizeSignal;

  public Toggle toggleMusic;
  public Toggle toggleSFX;
  public Button buttonLanguage;
  public Button buttonFacebook;
  public Text textFacebook;
  public Button buttonClose;

  private UIWindowBehaviour windowBehaviour;

  private void Awake()
  {
    windowBehaviour = GetComponent<UIWindowBehaviour>();
  }

  private void OnEnable()
  {
    toggleMusic.onValueChanged.AddListener(HandleOnToggleMusicChanged);
    toggleSFX.onValueChanged.AddListener(HandleOnToggleSFXChanged);
    buttonLanguage.onClick.AddListener(HandleOnButtonLanguageClicked);
    buttonFacebook.onClick.AddListener(HandleOnButtonFacebookClicked);
    buttonClose.onClick.AddListener(Close);
    // Both language-window buttons pop the top state, which is the language window pushed from
    // here, so the player lands back on this window.
    changeLanguageWindow.onOKClickedEvent += Close;
    changeLanguageWindow.onCloseClickedEvent += Close;
    windowBehaviour.OnWindowActive_Evt += Refresh;
    // A language change only needs the Facebook label translated again, and Refresh does that.
    onLocalizeSignal.Listen(HandleOnLocalize);
    // These events are static, so the removal in OnDisable matters: without it TTAuth would keep
    // calling Refresh on a disabled or destroyed window.
    TTAuth.OnLoginE += Refresh;
    TTAuth.OnLogoutE += Refresh;
  }

  private void OnDisable()
  {
    toggleMusic.onValueChanged.RemoveListener(HandleOnToggleMusicChanged);
    toggleSFX.onValueChanged.RemoveListener(HandleOnToggleSFXChanged);
    buttonLanguage.onClick.RemoveListener(HandleOnButtonLanguageClicked);
    buttonFacebook.onClick.RemoveListener(HandleOnButtonFacebookClicked);
    buttonClose.onClick.RemoveListener(Close);
    changeLanguageWindow.onOKClickedEvent -= Close;
    changeLanguageWindow.onCloseClickedEvent -= Close;
    windowBehaviour.OnWindowActive_Evt -= Refresh;
    onLocalizeSignal.Unlisten(HandleOnLocalize);
    TTAuth.OnLoginE -= Refresh;
    TTAuth.OnLogoutE -= Refresh;
  }

  /// <summary>
  /// The toggles show the saved settings.
  /// </summary>
  private void Refresh()
  {
    // Setting isOn fires onValueChanged when the value differs, so this also sends the saved
    // values on to the audio managers.
    toggleMusic.isOn = playerAudioSettingData.isMusicOn.Value;
    toggleSFX.isOn = playerAudioSettingData.isSfxOn.Value;
    textFacebook.text = LocalizationWrapper.GetTranslation(TTAuth.Instance.IsFacebookLoggedIn ? FacebookLogoutTerm : FacebookLoginTerm);
  }

  private void HandleOnLocalize(string language)
  {
    Refresh();
  }

  private void HandleOnToggleMusicChanged(bool isOn)
  {
    AudioControlManager.Instance.bgmManager.SetMusic(isOn);
  }

  private void HandleOnToggleSFXChanged(bool isOn)
  {
    AudioControlManager.Instance.sfxManager.SetSFX(isOn);
  }

  private void HandleOnButtonLanguageClicked()
  {
    // PushState keeps this window beneath the language window, so a later PopState returns here.
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.ChangeLanguage);
  }

  private void HandleOnButtonFacebookClicked()
  {
    loginFacebookSignal.Fire();
  }

  /// <summary>
  /// Closes the top window: this one, or the language window opened from it.
  /// </summary>
  private void Close()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
  }
}
