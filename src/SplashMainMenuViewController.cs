/*
 * Splash main menu view that binds the shared splash data to the loading bar and to the loading
 * and info texts, and reacts to the splash state. When the state becomes MAIN it plays the enter
 * animation and enables the play button once that finishes; for a player logged in to Facebook it
 * also runs a cloud save conflict check. Pressing play runs the exit animation, then either loads
 * the environment scene or switches to the intro cutscene state, depending on the player's level.
 * Subscriptions are made in OnEnable and released in OnDisable, and the client version text
 * appears once initial loading finishes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Zenject;
using UniRx;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Fentaza;
using Fentaza.Auth;
using Fentaza.CloudSave;
using ICloudSaveService = Fentaza.CloudSave.ICloudSaveService;
using Fentaza.Facebook;

public class SplashMainMenuViewController : PrefabBasedMono
{
    [Inject]
    private ZenjectSceneLoader _sceneLoader = null;

    [Inject]
    private Fentaza.Dreamscapes.UI.UIEvent uiEvent;

    [Inject]
    private AppEnvironmentData appEnvironmentData;

    [Inject]
    private Fentaza.Dreamscapes.PlayerLevelProgressSystem playerLevelProgressSystem;

    [Inject]
    private Fentaza.Dreamscapes.BookKeepingSplashData bookKeepingSplashData;

    [Inject]
    private Fentaza.Dreamscapes.GlobalSignal.SplashPlayButtonClickedSignal splashPlayButtonClickedSignal;

    [Inject]
    private Fentaza.Dreamscapes.GlobalSignal.InitialLoadingFinishSignal initialLoadingFinishSignal;

    [Inject]
    private ICloudSaveService _cloudSaveService;

    [Inject]
    private Fentaza.Dreamscapes.PlayerDataManager playerDataManager;

    /// <summary>
    /// Holds the reactive subscriptions made in OnEnable; it is created in Awake so it exists
    /// before the first OnEnable.
    /// </summary>
    private CompositeDisposable disposables;

    [Header("Loading")]
    public Slider loadingBar;
    public Text textLoading;

    [Space(20)]
    [Header("Main Menu")]
    public Text textInfo;
    public Text textClientVersionNumber;
    public Text textConfigVersionNumber;
    public Text textAppENV;
    public Button playButton;
    public Button facebookButton;
    public Transform transformBackground;
    public Animator animatorMainMenu;

    private const string animationEnterName = "MainMenu-Enter";
    private const string animationExitName = "MainMenu-Exit";

    public delegate void OnLoginButtonClickedHandler();
    /// <summary>
    /// Static event raised by the Facebook button, so a subscriber needs no reference to a menu
    /// instance.
    /// </summary>
    public static event OnLoginButtonClickedHandler OnLoginButtonClicked;

    public event Action OnPlayButtonClicked;

    /// <summary>
    /// Editor reset hook that fills each serialized reference by looking it up under an object ID
    /// path, and leaves the play button non-interactable.
    /// </summary>
    public override void Reset()
    {
        //******Loading******//
        loadingBar = transform.GetComponentByObjectID<Slider>("MainMenu/Slider/Loading");
        textLoading = transform.GetComponentByObjectID<Text>("MainMenu/Text/Loading");

        //******MainMenu******//
        textInfo = transform.GetComponentByObjectID<Text>("MainMenu/Text/Info");
        textClientVersionNumber = transform.GetComponentByObjectID<Text>("MainMenu/Text/ClientVersion");
        textConfigVersionNumber = transform.GetComponentByObjectID<Text>("MainMenu/Text/ConfigVersion");
        textAppENV = transform.GetComponentByObjectID<Text>("MainMenu/Text/AppENVText");
        playButton = transform.GetComponentByObjectID<Button>("MainMenu/Button/Play");

        if (playButton != null)
        {
            playButton.interactable = false;
        }

        facebookButton = transform.GetComponentByObjectID<Button>("MainMenu/Button/Facebook");
        animatorMainMenu = transform.GetComponentByObjectID<Animator>("MainMenu/Animator/Window");
        transformBackground = transform.GetComponentByObjectID<Transform>("MainMenu/Transform/Background");
    }

    private void Awake()
    {
        disposables = new CompositeDisposable();
    }

    private void OnEnable()
    {
        this.playButton.onClick.AddListener(HandleOnPlayButtonClicked);
        this.initialLoadingFinishSignal.Listen(HandleInitialLoadingFinish);

        FacebookService.OnLoggedInE += FacebookService_OnLoggedInE;
        facebookButton.onClick.AddListener(HandleLoginButtonClicked);

        // UniRx reactive properties push their current value on subscribe, so the texts, the bar
        // and the state handler are brought up to date as soon as the view is enabled.
        this.bookKeepingSplashData.splashLoadingText.SubscribeToText(this.textLoading).AddTo(this.disposables);
        this.bookKeepingSplashData.splashInfoText.SubscribeToText(this.textInfo).AddTo(this.disposables);
        this.bookKeepingSplashData.splashLoadingValue.Subscribe(this.SetLoadingBarValue).AddTo(this.disposables);
        this.bookKeepingSplashData.splashState.Subscribe(this.HandleSplashStateChanged).AddTo(this.disposables);
    }

    private void Start()
    {
        // Start hides the version labels and disables play; the loading finish signal and the MAIN
        // state turn them on later.
        this.SetTextInfoText(string.Empty);

        this.SetTextConfigVersionNumberEnabled(false);
        this.SetTextAppENVEnabled(false);
        this.SetTextClientVersionNumberEnabled(false);

        if (playButton != null)
        {
            playButton.interactable = false;
        }

        // The login button is shown only while the player is not logged in to Facebook.
        SetActiveLoginButton(!TTAuth.Instance.IsFacebookLoggedIn);
    }

    private void FacebookService_OnLoggedInE(string userId, string accessToken)
    {
        // A login event missing either the user ID or the access token is treated as not logged in
        // and keeps the button visible.
        SetActiveLoginButton(userId == null || accessToken == null);
    }

    private void HandleLoginButtonClicked()
    {
        // The null check skips raising the event when it has no subscribers.
        if(OnLoginButtonClicked != null)
        {
            OnLoginButtonClicked();
        }
    }

    private void OnDisable()
    {
        this.playButton.onClick.RemoveListener(HandleOnPlayButtonClicked);
        this.initialLoadingFinishSignal.Unlisten(HandleInitialLoadingFinish);

        FacebookService.OnLoggedInE -= FacebookService_OnLoggedInE;
        facebookButton.onClick.RemoveListener(HandleLoginButtonClicked);

        // Clear disposes current entries but keeps the CompositeDisposable usable for a
        // later OnEnable.
        this.disposables.Clear();
    }

    private void HandleInitialLoadingFinish()
    {
        PrintVersion();
    }

    private void HandleSplashStateChanged(SplashState state)
    {
        // The login button visibility is refreshed on every state change, not only on MAIN.
        SetActiveLoginButton(!TTAuth.Instance.IsFacebookLoggedIn);

        if (state == SplashState.MAIN)
        {
            PlayWindowAnimation(true);
            // The play button becomes interactable only after the enter animation completes, and
            // the conflict check also waits for that point.
            StartCoroutine(
                WaitAnimationCompleted(
                    animationEnterName, 
                    () => {
                        playButton.interactable = true;

                        if (TTAuth.Instance.IsFacebookLoggedIn)
                        {
                            _cloudSaveService.CheckDataConflict(delegate (CloudSaveErrorType error) {
                            
                                // The resolve helper is given a callback that closes the open
                                // modal.
                                CloudSaveDataHelper.ResolveDataConflict(error, _cloudSaveService, uiEvent, ()=> {
                                    uiEvent.CloseModal();
                                }, playerDataManager);
                            });
                        }
                    }
                )
            );
        }
    }

    private void HandleOnPlayButtonClicked()
    {
        // Moving the background to the last sibling draws it above the other children of its
        // parent while the exit animation plays.
        this.transformBackground.SetAsLastSibling();
        this.animatorMainMenu.Play(animationExitName);
        // Hiding both buttons blocks a second play press or a login press during the exit.
        this.playButton.gameObject.SetActive(false);
        this.facebookButton.gameObject.SetActive(false);

        StartCoroutine(WaitAnimationCompleted(animationExitName, 
            () =>
            {
                // NOTE: SplashState -> EnvState
                if (this.playerLevelProgressSystem.GetLevelValue() != 1) // if player level isn't 1 (1st level in game)
                {
                    // For example, a player at level 3 is sent through the loading screen to the
                    // "04-Environment" scene, while a level 1 player gets the intro cutscene
                    // state.
                    SceneLoaderWrapper.LoadLoadingScreenToScene("04-Environment", _sceneLoader);
                }
                else
                {
                    this.uiEvent.TriggerChangeActiveState(Fentaza.Dreamscapes.UI.EnumButtonBehavior.GoToState, Fentaza.Dreamscapes.UI.EnumState.Splash_IntroCutscene);
                }
            }
        ));

        // The signal fires right away, before the exit animation and the scene change that waits
        // on it.
        this.splashPlayButtonClickedSignal.Fire();
    }

    public void SetActiveLoginButton(bool active)
    {
        facebookButton.gameObject.SetActive(active);
    }

    private void PrintVersion()
    {
        this.SetTextClientVersionNumberEnabled(true);

        // Production, and any environment not matched below such as development, is shown as "P";
        // sandbox is "T" and staging is "S".
        string environmentAlias = "P";
        switch(appEnvironmentData.ENV)
        {
            case AppENV.SANDBOX: environmentAlias = "T"; break;
            case AppENV.STAGING: environmentAlias = "S"; break;
        }

        // For example, config version "0.0.0", app version "1.4.0" and staging give
        // "0.0.0-1.4.0-S".
        this.SetTextClientVersionNumber(string.Format("{0}-{1}-{2}", appEnvironmentData.configVersion, Application.version, environmentAlias));
    }
                
    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public float GetLoadingBarValue()
    {
        return this.loadingBar.value;
    }

    public void SetLoadingBarValue(float value)
    {
        this.loadingBar.value = value;
    }

    public void SetLoadingText(string value)
    {
        this.textLoading.text = value;
    }

    public void SetTextInfoText(string value)
    {
        this.textInfo.text = value;
    }

    public void SetTextClientVersionNumber(string value)
    {
        this.textClientVersionNumber.text = value;
    }

    public void SetTextClientVersionNumberEnabled(bool enabled)
    {
        this.textClientVersionNumber.gameObject.SetActive(enabled);
    }

    public void SetTextConfigVersionNumber(string value)
    {
        this.textConfigVersionNumber.text = value;
    }

    public void SetTextConfigVersionNumberEnabled(bool enabled)
    {
        this.textConfigVersionNumber.gameObject.SetActive(enabled);
    }

    public void SetTextAppENV(string value)
    {
        this.textAppENV.text = value;
    }

    public void SetTextAppENVEnabled(bool enabled)
    {
        this.textAppENV.gameObject.SetActive(enabled);
    }

    public void SetPlayButtonInteractable(bool enabled)
    {
        this.playButton.interactable = enabled;
    }
    
    public void PlayWindowAnimation(bool enter)
    {
        if(enter)
        {
            // Play enter state.
            this.animatorMainMenu.Play(animationEnterName);
        }
        else
        {
            // Play exit state.
            this.animatorMainMenu.Play(animationExitName);
        }
    }

    /// <summary>
    /// Polls once per frame until the animator reports the named state complete, then runs the
    /// callback; with no animator the callback runs at once.
    /// </summary>
    IEnumerator WaitAnimationCompleted(string animationName, Action callback)
    {
        if (animatorMainMenu == null)
        {
            callback.SafeInvokeCallback();
            yield break;
        }

        while (true)
        {
            if (animatorMainMenu.CheckAnimatorStateIsCompleted(animationName))
            {
                callback.SafeInvokeCallback();
                yield break;
            }

            yield return null;
        }
    }



}
