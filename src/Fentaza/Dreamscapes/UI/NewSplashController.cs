/*
 * Runs the splash screen's startup load as one observable chain: asset bundles, then dialogue and
 * quest setup, then the initial load system, then a short animated fill of the progress value.
 * When earlier player data did not load properly, a local player data load runs first. Progress
 * and error signals are written into the shared splash book-keeping data, which the views observe
 * to drive the loading bar, texts and error modal. When the chain ends, by completion or by error,
 * it fires the finish signal and moves to either the update-required state or the main menu state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;
using UniRx;
using AssetBundles;
using CodeBureau;
using Fentaza.Dreamscapes.UI;
using Dreamscapes.Dialogue;
using Dreamscapes.Quest;

namespace Fentaza.Dreamscapes.UI
{
    public class NewSplashController : MonoBehaviour
    {
        // NOTE: we need to make sure that some of the assets have been loaded into the memory when we reach the actual cutscene gameplay.
        // extend this number base on the ratio between InitialLoadSystem and Coroutine Load
        // too small extend number, the progress bar will drop suddenly
        // too big extend number, the user might not feel the progress does work well
        private const float INIT_LOAD_SYSTEM_OFFSET = 0.3f;

        [Inject]
        private DialogueSystem dialogueSystem;

        [Inject]
        private QuestSystem questSystem;

        [Inject]
        private BookKeepingPlayerData bookKeepingPlayerData;

        [Inject]
        private BookKeepingLoadData bookKeepingLoadData;

        [Inject]
        private BookKeepingSplashData bookKeepingSplashData;

        [Inject]
        private GlobalSignal.InitialLoadingStartSignal initialLoadingStartSignal;
        [Inject]
        private GlobalSignal.InitialLoadingFinishSignal initialLoadingFinishSignal;
        [Inject]
        private GlobalSignal.LoginFacebookSignal loginFacebookSignal;

        [Inject]
        private UIEvent _uiEvent;

        [Inject]
        private InitialLoadSystem initialLoadSystem;

        [Inject]
        private InitialLoadSignal.Progress_Signal Progress_Signal;

        [Inject]
        private InitialLoadSignal.Error_Signal Error_Signal;

        private float delayDuration = 1.0f;

        void OnEnable()
        {
            // Each subscription is undone in OnDisable, so a disabled splash stops writing
            // progress; the static login event must also be removed there, because a static event
            // keeps a reference to this instance.
            Progress_Signal.Listen(OnProgress);
            Error_Signal.Listen(OnError);
            SplashMainMenuViewController.OnLoginButtonClicked += OnLoginButtonClicked;
        }

        void OnDisable()
        {
            Progress_Signal.Unlisten(OnProgress);
            Error_Signal.Unlisten(OnError);
            SplashMainMenuViewController.OnLoginButtonClicked -= OnLoginButtonClicked;
        }

        void OnLoginButtonClicked()
        {
            loginFacebookSignal.Fire();
        }

        private void Start()
        {
            bookKeepingSplashData.splashState.Value = SplashState.INIT;
            initialLoadingStartSignal.Fire();

            // Each SelectMany subscribes to the next step only after the previous one emits, so
            // the steps run one after another and an error in any step ends the chain; the last
            // selector keeps only the DoDummyLoad result.
            IObservable<Unit> obs = Observable.FromCoroutine(InitAssetBundles)
            .SelectMany(loadData => InitDialogueAndQuest(), (loadData, init) => new { loadData, init })
            .SelectMany(a => this.initialLoadSystem.StartLoadData(), (a, initLoad) => new { a, initLoad })
            .SelectMany(a => Observable.FromCoroutine(() => DoDummyLoad(this.delayDuration)), (a, dummy) => dummy);

            if (!this.bookKeepingLoadData.playerDataLoadedProperly)
            {
                // Concat makes the local player data load finish before any step of the chain
                // above starts.
                obs = this.initialLoadSystem.LoadLocalPlayerData().Concat(obs);
            }

            // Finally runs on both completion and error, so the finish signal and the version
            // check happen even when a step fails.
            obs.Finally(()=>
            {
                this.initialLoadingFinishSignal.Fire();
                this.CheckVersion();


            })
            .Subscribe(result => { }, error => {
                if (error != null && error.Message != null)
                {
                    Debug.LogError(error.Message);
                }
                else 
                {
                    Debug.LogError("Init dialogue and quest error");
                }
            }, ()=> { });
        }

        private IObservable<string> InitDialogueAndQuest()
        {
            // The current I2 language string is parsed into the LocalizationLang enum once, so
            // dialogue setup and SetLanguage use the same value.
            LocalizationLang lang = (LocalizationLang)StringEnum.Parse(typeof(LocalizationLang), I2.Loc.LocalizationManager.CurrentLanguage);

            // Wraps the callback-based dialogue and quest setup as an observable that emits one
            // message and completes once both succeed. The quest system is initialised only inside
            // the dialogue success branch, and an error from either system ends the observable
            // with a tagged exception.
            return Observable.Create<string>(obs =>
            {
                this.bookKeepingSplashData.splashLoadingText.Value = LocalizationWrapper.GetTranslation("UI-new/loading/window/loading", true);

                this.dialogueSystem.Init(
                    lang,
                    new GenericCallback((bool isSuccess, string error) =>
                    {
                        if (error != null)
                        {
                            obs.OnError(new Exception("[DREAMSCAPES-DIALOGUE]: " + error));
                        }
                        else if(isSuccess)
                        {
                            this.dialogueSystem.SetLanguage(lang);
                            this.questSystem.Init(
                                new GenericCallback((bool isQuestSuccess, string questError) =>
                                {
                                    if (questError != null)
                                    {
                                        obs.OnError(new Exception("[DREAMSCAPES-QUEST]: " + questError));
                                    }
                                    else
                                    {
                                        obs.OnNext("[DREAMSCAPES-DIALOGUE-QUEST]: Init completed");
                                        obs.OnCompleted();
                                    }
                                })
                            );
                        }
                    })
                );
                
                // Disposing the subscription cancels nothing, since the returned disposable is
                // empty.
                return Disposable.Empty;
            });
        }

        private void OnProgress(ProgressNotifier progress)
        {
            // Mirrors each progress notification into the reactive splash data that the menu view
            // binds to its loading bar and info text.
            this.bookKeepingSplashData.splashLoadingValue.Value = progress.CurrentPercent;
            this.bookKeepingSplashData.splashInfoText.Value = progress.CurrentMessage;
        }

        private void OnError(InitialLoadError error)
        {
            // Only errors flagged for the window reach the UI. The error is stored before the
            // state change, so the modal window, which subscribes to this data, already has it
            // when shown.
            if(error.shouldShowErrorWindow)
            {
                this.bookKeepingSplashData.modalErrorData.Value = error;
                this._uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Splash_Modal);
            }
        }

        private void OnComplete()
        {
            this.bookKeepingSplashData.splashLoadingValue.Value = INIT_LOAD_SYSTEM_OFFSET;
            Debug.Log("Splash Init Completed");
        }

        private void CheckVersion()
        {
            // An out-of-date app version takes priority over entering the main menu.
            if (bookKeepingPlayerData.isAppVersionOutOfDate.Value)
            {
                GoToUpdateRequired();
            }
            else
            {
                GoToMain();
            }
        }

        private void GoToMain()
        {
            // Without properly loaded player data the splash state is left unchanged, so the
            // menu's MAIN handling, with its enter animation and play button, does not run.
            if (!this.bookKeepingLoadData.playerDataLoadedProperly)
                return;

            this.bookKeepingSplashData.splashState.Value = SplashState.MAIN;
        }

        private void GoToUpdateRequired()
        {
            this._uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Splash_Update_Required);
        }

        private string getAssetBundleDirectory()
        {
            return "/AssetBundles/Android/";
        }

        private IEnumerator InitAssetBundles()
        {
            // Points the asset bundle manager at the bundle directory before Initialize, which
            // loads the manifest; a null request skips both waits.
            AssetBundleManager.SetSourceAssetBundleDirectory(getAssetBundleDirectory());
            // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
            var request = AssetBundleManager.Initialize();
            if (request != null)
            {
                yield return StartCoroutine(request);
                // Load asset.
                var assetRequest = AssetBundleManager.LoadAssetAsync("questdata", "A01-D01-01", typeof(QuestModel));
                yield return StartCoroutine(assetRequest);
            }
        }

        /// <summary>
        /// Fills the progress value from its current level towards 1 over delayDuration seconds.
        /// Mathf.Lerp clamps its parameter, so with a start of 0.4 and one second the value reads
        /// 0.7 after 0.3 seconds and stays at 1 from 0.6 seconds on.
        /// </summary>
        private IEnumerator DoDummyLoad(float delayDuration)
        {
            float elapsedTime = 0;
            float initialValue = this.bookKeepingSplashData.splashLoadingValue.Value;

            while (elapsedTime < delayDuration)
            {
                float val = Mathf.Lerp(0, 1, initialValue + (elapsedTime / delayDuration));
                this.bookKeepingSplashData.splashLoadingValue.Value = val;

                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }
    }
}
