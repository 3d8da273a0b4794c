/*
 * Provides static entry points for switching scenes, either directly or through a loading scene
 * laid on top of the current one. Every load passes through one of the two LoadScene methods. They
 * refuse to start while isLoading is set, remember the active scene as the previous one, and hook
 * OnSceneLoaded to clear the flag when the target scene arrives. Loading-screen variants bind a
 * LoadingScreenData naming the next scene for AsyncSceneLoader. Gameplay variants bind level data
 * and boosters instead. Once the loading scene is in, the previous scene is unloaded one second
 * later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using UniRx;
using System;
using Fentaza.Dreamscapes;
using System.Collections.Generic;
using System.Collections;

public static class SceneLoaderWrapper {

    public const string SCENE_ID_ENVIRONMENT = SOLLERIOConstants.Scenes.Productions.ENVIRONMENT;
    public const string SCENE_ID_CHOOSE_LEVEL = SOLLERIOConstants.Scenes.Developments.CHOOSE_LEVEL;
    public const string SCENE_ID_GAMEPLAY = SOLLERIOConstants.Scenes.Productions.GAMEPLAY;
    public const string SCENE_ID_LOADING = SOLLERIOConstants.Scenes.Productions.LOADING;
    /// <summary>
    /// Guards against overlapping loads: LoadScene sets it, and OnSceneLoaded clears it, as does
    /// defaultOnCompleted on the async path.
    /// </summary>
    public static bool isLoading = false;
    public static float loadingProgress = 0;

    /// <summary>
    /// This is the scene that was active when the last load started; UnloadPreviousScene is what
    /// removes it.
    /// </summary>
    static string previousSceneName= string.Empty;

    /// <summary>
    /// On the async path, each progress value from LoadScreenCoroutine is copied into
    /// loadingProgress.
    /// </summary>
    static Action<float> defaultOnNext = loadingProgress => SceneLoaderWrapper.loadingProgress = loadingProgress;
    static Action defaultOnCompleted = () => {
        SceneLoaderWrapper.isLoading = false;
        SceneLoaderWrapper.loadingProgress = 0;
    };
    /// <summary>
    /// Used as the completion action for async loads of the loading scene, so the previous scene is
    /// unloaded after it.
    /// </summary>
    static readonly Action onLoadingSceneComplete = OnLoadingSceneComplete;

    /// <summary>
    /// Names the target of the load in progress. OnSceneLoaded ignores every other scene, and
    /// LoadScreenCoroutine uses it to find objects in the new scene.
    /// </summary>
    static string toLoadSceneName = string.Empty;
    /// <summary>
    /// Chooses the path in both LoadScene methods: false means a plain load with high background
    /// priority, true means SubscribeAsyncLoad with low priority.
    /// </summary>
    static bool isLoadAsync = false;
    static readonly ThreadPriority normalLoadPriority = ThreadPriority.High;
    static readonly ThreadPriority asyncLoadPriority = ThreadPriority.Low;



    /// <summary>
    /// Passed to AsyncSceneLoader in the loading scene: sceneName is the scene to load next, and
    /// the optional fields carry the level source and boosters for gameplay.
    /// </summary>
    public struct LoadingScreenData {
        public string sceneName;
        public TextAsset levelTextData;
        public LevelData levelData;
        public List<BoosterData> boosterData;
        public LoadingScreenData(string sceneName, TextAsset levelTextData = null, LevelData levelData = null, List<BoosterData> boosterData = null) {
            this.sceneName = sceneName;
            this.levelTextData = levelTextData;
            this.levelData = levelData;
            this.boosterData = boosterData;
        }
    }

    public static void LoadEnvironment(ZenjectSceneLoader sceneLoader, GameState lastGameState, LoadingViewController loadingViewController) {
        SimpleStopwatch.Start("EnvironmentScene");
        LoadScene(SCENE_ID_ENVIRONMENT, sceneLoader, null);

    }

    /// <summary>
    /// Goes through SceneManager rather than Zenject, so the choose-level scene gets no extra
    /// bindings.
    /// </summary>
    public static void LoadChooseLevel() {
        LoadScene(SCENE_ID_CHOOSE_LEVEL);
    }

    public static void LoadGameplay(ZenjectSceneLoader sceneLoader, int level, List<BoosterData> boosters = null) {
        // The level is fetched before the load and captured by the binding lambda, which runs when
        // the new scene's container is built.
        var levelData = LevelDataContainer.GetLevelFromIndex(level);
        Action<DiContainer> extraBindings = (container) => {
            // levelData reaches only MatchThreeSettingInstaller; boosters are bound under the id
            // InitBoosters and may be null when none are passed.
            container.BindInstance(levelData).WhenInjectedInto<MatchThreeSettingInstaller>();
            container.BindInstance(boosters).WithId("InitBoosters");
        };
        LoadScene(SCENE_ID_GAMEPLAY, sceneLoader, extraBindings);
    }

    public static void LoadGameplay(ZenjectSceneLoader sceneLoader, TextAsset levelTextData, List<BoosterData> boosters = null) {
        var levelData = LevelDataContainer.GetLevelData(levelTextData);
        Action<DiContainer> extraBindings = (container) => {
            container.BindInstance(levelData).WhenInjectedInto<MatchThreeSettingInstaller>();
            container.BindInstance(boosters).WithId("InitBoosters");
        };
        LoadScene(SCENE_ID_GAMEPLAY, sceneLoader, extraBindings);
    }

    /// <summary>
    /// The sceneName parameter lets the same level and booster bindings go to a gameplay scene
    /// other than the default one.
    /// </summary>
    public static void LoadGameplay(ZenjectSceneLoader sceneLoader, LevelData levelData, List<BoosterData> boosters = null, string sceneName = SCENE_ID_GAMEPLAY) {
        Action<DiContainer> extraBindings = (container) => {
            container.BindInstance(levelData).WhenInjectedInto<MatchThreeSettingInstaller>();
            container.BindInstance(boosters).WithId("InitBoosters");
        };
        LoadScene(sceneName, sceneLoader, extraBindings);
    }

    public static string ToLoadSceneName {
        get{ return toLoadSceneName; }
    }

    public static void LoadLoadingScreen(string sceneName, ZenjectSceneLoader sceneLoader) {
        Action<DiContainer> extraBindings = (container) => {
            // The check runs inside the lambda when the loading scene's container is built. For
            // any other name it logs an error, and the loading scene still loads without a
            // LoadingScreenData.
            if (sceneName == SCENE_ID_ENVIRONMENT || sceneName == SCENE_ID_CHOOSE_LEVEL) {
                container.BindInstance(new LoadingScreenData(sceneName)).WhenInjectedInto<AsyncSceneLoader>();
            } else {
                Debug.LogErrorFormat("Scene name {0} is not allowed to load using this method overload", sceneName);
            }
        };
        LoadScene(SCENE_ID_LOADING, sceneLoader, extraBindings);

    }

    /// <summary>
    /// Shows the loading screen, which then loads the named scene.
    /// </summary>
    public static void LoadLoadingScreenToScene(string sceneName, ZenjectSceneLoader sceneLoader) {
        Action<DiContainer> extraBindings = (container) => {
            // Unlike the overload above, any scene name is bound without checking.
            container.BindInstance(new LoadingScreenData(sceneName)).WhenInjectedInto<AsyncSceneLoader>();
        };
        LoadScene(SCENE_ID_LOADING, sceneLoader, extraBindings);
    }

    public static bool IsMatchThreeScene(string sceneName) {
        // True for both the regular and the event gameplay scene.
        return sceneName == SOLLERIOConstants.Scenes.Productions.GAMEPLAY || sceneName == SOLLERIOConstants.Scenes.Productions.GAMEPLAY_EVENT;
    }

    public static bool IsLoadingScene(string sceneName) {
        return sceneName == SCENE_ID_LOADING;
    }

    /// <summary>
    /// Whether the name is one of the production scenes, or, with includeDevelopment, a development
    /// scene.
    /// </summary>
    public static bool IsSceneRecognized(string sceneName, bool includeDevelopment = false) {
        string[] productions = {
            SOLLERIOConstants.Scenes.Productions.DISCLAIMER, SOLLERIOConstants.Scenes.Productions.SPLASH,
            SOLLERIOConstants.Scenes.Productions.LOADING, SOLLERIOConstants.Scenes.Productions.ENVIRONMENT,
            SOLLERIOConstants.Scenes.Productions.GAMEPLAY, SOLLERIOConstants.Scenes.Productions.MAIN_MENU_EVENT,
            SOLLERIOConstants.Scenes.Productions.GAMEPLAY_EVENT
        };
        string[] developments = {
            SOLLERIOConstants.Scenes.Developments.APP_SETUP, SOLLERIOConstants.Scenes.Developments.ANNOUNCEMENT_DATE_SETTER,
            SOLLERIOConstants.Scenes.Developments.CHOOSE_LEVEL
        };
        // Production names are always accepted, and development names only with
        // includeDevelopment. For example, the choose-level scene returns false by default and
        // true when includeDevelopment is set.
        return Array.IndexOf(productions, sceneName) >= 0 || (includeDevelopment && Array.IndexOf(developments, sceneName) >= 0);
    }

    public static void LoadLoadingScreen(ZenjectSceneLoader sceneLoader, TextAsset levelTextData, List<BoosterData> boosters = null) {
        Action<DiContainer> extraBindings = (container) => {
            // Passes the raw level text asset rather than parsed level data; turning it into a
            // level is left to whoever reads LoadingScreenData.
            container.BindInstance(new LoadingScreenData(SCENE_ID_GAMEPLAY, levelTextData : levelTextData, boosterData: boosters)).WhenInjectedInto<AsyncSceneLoader>();
        };
        LoadScene(SCENE_ID_LOADING, sceneLoader, extraBindings);
    }

    public static void LoadLoadingScreen(ZenjectSceneLoader sceneLoader, LevelData levelData, List<BoosterData> boosters = null, string sceneName = SCENE_ID_GAMEPLAY) {
        Action<DiContainer> extraBindings = (container) => {
            container.BindInstance(new LoadingScreenData(sceneName, levelData : levelData, boosterData: boosters)).WhenInjectedInto<AsyncSceneLoader>();
        };
        LoadScene(SCENE_ID_LOADING, sceneLoader, extraBindings);
    }

    public static void UnloadPreviousScene() {
        // Returns early when no scene has been recorded, or when the recorded scene is still the
        // active one, so the active scene is never unloaded here.
        if (string.IsNullOrEmpty(previousSceneName)) return;
        if (SceneManager.GetActiveScene().name == previousSceneName) return;
        SceneManager.UnloadSceneAsync(previousSceneName);
    }

    public static void LoadScene(string sceneName, ZenjectSceneLoader sceneLoader, Action<DiContainer> handler = null) {
        // A request made while another load runs is dropped silently, not queued.
        if (isLoading) return;
        Scene activeScene = SceneManager.GetActiveScene();

        //version with zenject
        previousSceneName = activeScene.name;
        toLoadSceneName = sceneName;
        // The handler is added on every accepted call and removes itself only once the scene named
        // in toLoadSceneName has loaded.
        SceneManager.sceneLoaded += OnSceneLoaded;

        isLoading = true;
        SetThreadPriority(isLoadAsync);

        bool isLoadingScene = sceneName == SCENE_ID_LOADING;
        // The loading scene loads additively, so the current scene stays until UnloadPreviousScene
        // removes it; every other scene replaces all loaded scenes.
        LoadSceneMode loadSceneMode = isLoadingScene ?
            LoadSceneMode.Additive : LoadSceneMode.Single;
        if (isLoadAsync) {
            var onCompleted = (isLoadingScene) ? onLoadingSceneComplete : defaultOnCompleted;
            // Passing null for onNext selects defaultOnNext, which keeps loadingProgress updated.
            SubscribeAsyncLoad(sceneLoader.LoadSceneAsync(sceneName, loadSceneMode, handler), null, onCompleted);
        }
        else {
            // On this path no completion callback exists, so isLoading is cleared only by
            // OnSceneLoaded.
            sceneLoader.LoadScene(sceneName, loadSceneMode, handler);
        }
    }

    /// <summary>
    /// Follows the same steps as the Zenject overload but calls SceneManager directly, so no
    /// bindings are installed.
    /// </summary>
    public static void LoadScene(string sceneName) {
        if (isLoading) return;
        Scene activeScene = SceneManager.GetActiveScene();

        //version without zenject
        previousSceneName = activeScene.name;
        toLoadSceneName = sceneName;
        SceneManager.sceneLoaded += OnSceneLoaded;

        isLoading = true;
        SetThreadPriority(isLoadAsync);

        bool isLoadingScene = sceneName == SCENE_ID_LOADING;
        LoadSceneMode loadSceneMode = isLoadingScene ?
            LoadSceneMode.Additive : LoadSceneMode.Single;
        if (isLoadAsync) {
            var onCompleted = (isLoadingScene) ? onLoadingSceneComplete : defaultOnCompleted;
            SubscribeAsyncLoad(SceneManager.LoadSceneAsync(sceneName, loadSceneMode), null, onCompleted);
        }
        else {
            SceneManager.LoadScene(sceneName, loadSceneMode);
        }
    }

    static void SetThreadPriority(bool isAsync) {
        // Unity's background loading priority is High for plain loads and Low for async loads.
        Application.backgroundLoadingPriority =
            (isAsync) ? asyncLoadPriority : normalLoadPriority;

    }

    static void SubscribeAsyncLoad(AsyncOperation asyncOp,
        Action<float> onNext = null, Action onCompleted = null) {
        if (onNext == null) onNext = defaultOnNext;
        if (onCompleted == null) onCompleted = defaultOnCompleted;

        Observable
            .FromCoroutine<float>((obs) => LoadScreenCoroutine(asyncOp, obs))
            .Subscribe(onNext, onCompleted: onCompleted);

        // Activation is held back so that LoadScreenCoroutine can decide when the new scene
        // appears; it releases the hold once progress reaches 0.9.
        asyncOp.allowSceneActivation = false;
    }

    /// <summary>
    /// Emits the operation's progress every frame. While activation is held back, Unity stops
    /// progress at 0.9. At that point the loop sends Awake and Start to each GameObject already in
    /// the target scene, yielding one frame per object found whether or not it matches. It then
    /// allows activation and, once the operation is done, emits the last progress and completes.
    /// </summary>
    static IEnumerator LoadScreenCoroutine(AsyncOperation asyncOp, IObserver<float> obs) {
        while (!asyncOp.isDone) {
            obs.OnNext(asyncOp.progress);
            if (asyncOp.progress >= 0.9f &&
                !asyncOp.allowSceneActivation)
            {
                //force awake-and-start the load scene after loading done
                foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
                    if (go.scene.name == toLoadSceneName) {
                        go.SendMessage("Awake", SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
                    }
                    yield return null;
                }

                asyncOp.allowSceneActivation = true;
            }
            else {
                yield return null;
            }
        }
        obs.OnNext(asyncOp.progress);
        obs.OnCompleted();
    }
        

    static void OnLoadingSceneComplete() {
        // The unload runs one second after the loading scene completes; the timer subscription is
        // not kept, so it cannot be cancelled.
        Observable.Timer(TimeSpan.FromSeconds(1f))
            .Subscribe((a) => UnloadPreviousScene());
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode) {
        // Loads of any other scene leave the handler attached and isLoading unchanged.
        if (toLoadSceneName != scene.name) {
            return;
        }
        SceneManager.sceneLoaded -= OnSceneLoaded;

        // The plain path has no completion callback, so the delayed unload for the loading scene
        // is started here; async loads get it from onLoadingSceneComplete through
        // SubscribeAsyncLoad instead.
        if (!isLoadAsync && scene.name == SCENE_ID_LOADING) {
            onLoadingSceneComplete();
        }
        isLoading = false;
    }
}
