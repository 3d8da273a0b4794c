/*
 * Runs the startup flow that settles the game language and the Android storage permission before
 * the splash scene loads. Start picks the first state. Every assignment to the state property
 * immediately runs the matching handler, so handlers chain by setting state inside one another.
 * Each window state hides all windows, shows one, and subscribes a self-removing handler that
 * moves to the next state. Resuming from pause re-checks the permission while a request or
 * settings suggestion is pending, and the Escape key maps the current state to a back action that
 * can open or close a quit prompt.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

public class DisclaimerSceneController : MonoBehaviour
{
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private LocalizationSystem localizationSystem;
    
    [Header("Dependencies")]
    public UIDisclaimerWindow disclaimerWindow;
    public UIWarningWindow warningWindow;
    public UISuggestionWindow suggestionWindow;
    public SplashQuitConfirmationViewController quitConfirmationViewController;
    public UIChangeLanguageWindow changeLanguageWindow;


    /// <summary>
    /// PlayerPrefs key that stores the first-request flag as 1 or 0.
    /// </summary>
    private const string _saveKey = "android.isFirstPermissionRequest";
    /// <summary>
    /// Scene loaded once the flow ends, whichever path led there.
    /// </summary>
    const string targetScene = SOLLERIOConstants.Scenes.Productions.SPLASH;

    public enum State
    {
        INIT,
        SHOW_DISCLAIMER,
        SHOW_PERMISSION_REQUEST,
        SHOW_GOTO_SETTINGS,
        SHOW_WARNING,
        SHOW_QUIT_PROMPT,
        GOTO_TARGET_SCENE,
        CHANGE_LANGUAGE,
    }

    /// <summary>
    /// Backing field; it is written directly only when leaving the quit prompt, so returning to the
    /// covered state does not rerun its handler.
    /// </summary>
    private State _state;
    /// <summary>
    /// State held before the last assignment through the property; the quit prompt uses it to
    /// return to the window it covered.
    /// </summary>
    private State prevState;
    private System.Action backButtonAction;

    /// <summary>
    /// A missing key reads as true, so a fresh install takes the first-request branch; after that
    /// only a stored 1 reads as true.
    /// </summary>
    private bool IsFirstPermissionRequest
    {
        get
        {
            if (!PlayerPrefs.HasKey(_saveKey))
            {
                return true;
            }
            var value = PlayerPrefs.GetInt(_saveKey);
            return value == 1;
        }
        set
        {
            var intValue = value ? 1 : 0;
            PlayerPrefs.SetInt(_saveKey, intValue);
        }
    }

    /// <summary>
    /// Setting is synchronous: the handler runs before the setter returns, so a handler that
    /// assigns state again runs the next handler nested inside it. There is no equality check, so
    /// assigning the same value reruns the handler.
    /// </summary>
    private State state
    {
        get
        {
            return _state;
        }
        set
        {
            prevState = _state;
            _state = value;

            Debug.Log(_state);
            StateMachineHandler();
        }
    }

    private void Start()
    {
        // With no saved language, a detected system language is applied and the flow goes straight
        // on. Otherwise the safe current language is applied and the picker is shown, which
        // returns to INIT on OK or close.
        if (!playerStateDataMutator.IsLanguageSaved())
        {
            if (localizationSystem.SystemLanguageExists())
            {
                localizationSystem.SetAutoSystemLanguage();
                state = State.INIT;
            }
            else
            {
                localizationSystem.SetLanguage(playerStateDataMutator.GetSafeCurrentLanguage());
                state = State.CHANGE_LANGUAGE;
            }
        }
        else
        {
            state = State.INIT;
        }
    }

    

    private void Update()
    {
        // In Unity, KeyCode.Escape is also raised by the Android back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            HandleBackButton();
        }
    }


    private void OnApplicationPause(bool isPause)
    {
        // Only resuming matters; the pausing call is ignored.
        if (isPause)
        {
            return;
        }

        // The permission dialog or the settings page can take the app out of focus. When it
        // returns in one of these two states, the current permission decides between continuing
        // and warning.
        if (state != State.SHOW_PERMISSION_REQUEST && state != State.SHOW_GOTO_SETTINGS)
        {
            return;
        }
        
        
        if(UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            state = State.GOTO_TARGET_SCENE;
        }
        else
        {
            state = State.SHOW_WARNING;
        }
    }

    private void StateMachineHandler()
    {
        // SHOW_QUIT_PROMPT has no case here, so entering it only records prevState and logs.
        switch (state)
        {
            case State.INIT:
                InitState();
                break;
            case State.SHOW_DISCLAIMER:
                ShowDisclaimerState();
                break;
            case State.SHOW_PERMISSION_REQUEST:
                ShowPermissionRequestState();
                break;

            case State.SHOW_GOTO_SETTINGS:
                ShowGotoSettings();
                break;

            case State.SHOW_WARNING:
                ShowWarningState();
                break;

            case State.GOTO_TARGET_SCENE:
                GotoTargetSceneState();
                break;
            case State.CHANGE_LANGUAGE:
                ShowChooseLanguageState();
                break;
        }
    }

    private void InitState()
    {
        DisableAllUIs();
        // Below API level 23, Android grants permissions at install time, so there is nothing to
        // ask.
        if (AndroidPermissionChecker.GetAPILevel() < 23)
        {
            state = State.GOTO_TARGET_SCENE;
        }
        else if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE) && !Application.isEditor)
        {
            // The editor check means that in the editor a granted permission does not skip ahead,
            // so the disclaimer flow still shows. The request step then jumps to the target scene.
            state = State.GOTO_TARGET_SCENE;
        }
        else if (IsFirstPermissionRequest)
        {
            // The disclaimer handler runs inside this assignment, before the flag is stored as
            // false. From the next launch on, only the rationale check can lead back to the
            // disclaimer.
            state = State.SHOW_DISCLAIMER;
            IsFirstPermissionRequest = false;
        }
        else if (AndroidPermissionChecker.ShouldShowPermissionRationale("android.permission.WRITE_EXTERNAL_STORAGE"))
        {
            // When the checker reports that a rationale should be shown, the disclaimer is shown
            // again before the next request.
            state = State.SHOW_DISCLAIMER;
        }
        else
        {
            // With neither a first request nor a rationale, the player is offered the app settings
            // page instead of another request.
            state = State.SHOW_GOTO_SETTINGS;
        }
    }

    private void ShowDisclaimerState()
    {
        DisableAllUIs();

        // Declared null first so the lambda can refer to itself and unsubscribe from both events.
        // OK and close lead to the same request, and self-removal keeps a later visit from
        // stacking subscriptions.
        System.Action exitStateAction = null;
        exitStateAction = () =>
        {
            disclaimerWindow.onOKClickedEvent -= exitStateAction;
            disclaimerWindow.onCloseClickedEvent -= exitStateAction;
            state = State.SHOW_PERMISSION_REQUEST;
        };
		disclaimerWindow.gameObject.SetActive(true);
        disclaimerWindow.onOKClickedEvent += exitStateAction;
        disclaimerWindow.onCloseClickedEvent += exitStateAction;
    }

    private void ShowChooseLanguageState()
    {
        DisableAllUIs();

        // OK and close both return to INIT, which reruns the permission checks under the chosen or
        // kept language.
        System.Action exitStateAction = null;
        exitStateAction = () =>
        {
            changeLanguageWindow.onOKClickedEvent -= exitStateAction;
            changeLanguageWindow.onCloseClickedEvent -= exitStateAction;
            state = State.INIT;
        };
        changeLanguageWindow.gameObject.SetActive(true);
        changeLanguageWindow.onOKClickedEvent += exitStateAction;
        changeLanguageWindow.onCloseClickedEvent += exitStateAction;
    }
    private void ShowPermissionRequestState()
    {
        // In the editor the request is skipped and the flow goes straight to the target scene.
        if (Application.isEditor)
        {
            state = State.GOTO_TARGET_SCENE;
            return;
        }

        // No state change here; the outcome is read in OnApplicationPause when the app resumes.
        UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
    }

    private void ShowGotoSettings()
    {
        DisableAllUIs();

        System.Action exitStateAction = null;
        // Both handlers remove both subscriptions, so whichever button is pressed first disarms
        // the other.
        System.Action gotoSettingsAction = null;
        exitStateAction = () =>
        {
            suggestionWindow.onCloseClickedEvent -= exitStateAction;
            suggestionWindow.onGotoSettingsClickedEvent -= gotoSettingsAction;
            // Closing continues to the splash scene without the permission.
            state = State.GOTO_TARGET_SCENE;
        };
        gotoSettingsAction = () =>
        {
            suggestionWindow.onCloseClickedEvent -= exitStateAction;
            suggestionWindow.onGotoSettingsClickedEvent -= gotoSettingsAction;
            // State stays SHOW_GOTO_SETTINGS and the window stays up, so coming back from settings
            // is decided by OnApplicationPause.
            AndroidPermissionChecker.GoToSettings("com.fentaza.garden");
        };
        suggestionWindow.gameObject.SetActive(true);
        suggestionWindow.onCloseClickedEvent += exitStateAction;
        suggestionWindow.onGotoSettingsClickedEvent += gotoSettingsAction;
    }

    private void ShowWarningState()
    {
        DisableAllUIs();

        System.Action exitStateAction = null;
        exitStateAction = () =>
         {
             warningWindow.onCloseClickedEvent -= exitStateAction;
             warningWindow.onOKClickedEvent -= exitStateAction;
             // Either button on the warning continues to the target scene.
             state = State.GOTO_TARGET_SCENE;
         };

        warningWindow.gameObject.SetActive(true);
        warningWindow.onCloseClickedEvent += exitStateAction;
        warningWindow.onOKClickedEvent += exitStateAction;
    }

    private void GotoTargetSceneState()
    {
        StartCoroutine(GotoTargetSceneSeq());
    }

    IEnumerator GotoTargetSceneSeq()
    {
        DisableAllUIs();
        // Short pause after hiding the windows before the scene load starts.
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadSceneAsync(targetScene);
    }

    private void DisableAllUIs()
    {
        disclaimerWindow.gameObject.SetActive(false);
        warningWindow.gameObject.SetActive(false);
        suggestionWindow.gameObject.SetActive(false);
        changeLanguageWindow.gameObject.SetActive(false);
        quitConfirmationViewController.HideWindow();

    }

    private void HandleBackButton()
    {
        // Builds the back action for the current state, then invokes it through
        // SafeInvokeCallback.
        switch (state)
        {
            // States with no window to leave get no back action.
            case State.INIT:
            case State.SHOW_PERMISSION_REQUEST:
            case State.GOTO_TARGET_SCENE:
                backButtonAction = null;
                break;
            case State.SHOW_DISCLAIMER:
            case State.SHOW_WARNING:
                // In a window state, back records SHOW_QUIT_PROMPT (prevState keeps the window's
                // state) and opens the quit confirmation, whose callback quits the app.
                backButtonAction = () =>
                {
                    state = State.SHOW_QUIT_PROMPT;
                    quitConfirmationViewController.ShowWindow(() =>
                    {
                       Application.Quit();
                   });
                };
                break;
            case State.SHOW_QUIT_PROMPT:
                backButtonAction = () =>
                {
                    // Restores the covered state through the field rather than the property, so
                    // its handler does not run again and the window underneath stays as it was.
                    _state = prevState;
                    quitConfirmationViewController.HideWindow();
                };
                break;
        }
        backButtonAction.SafeInvokeCallback();
    }
}
