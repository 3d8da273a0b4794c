/*
 * Handles leaving a level. If the player has neither won nor reached the lose state, a player who
 * has moved gets the quit confirmation canvas, while one who has not moved fires the
 * quit-without-move signal and leaves at once. Leaving is guarded so that only the first request
 * loads the environment scene. After a win, an ad is tried first, with the scene load as its
 * callback. Surrendering marks a forced loss and runs the lose system.
 */
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using Zenject;

public class QuitSystem : BaseSystem
{
    [Inject] private ZenjectSceneLoader _sceneLoader;
    [Inject] private DiContainer _container;
    [Inject] private GameController _gameController;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject] private BookKeepingUiData bookKeepingUiData;
    [Inject] private LoseSystem _loseSystem;
    [Inject(Optional = true)] AdsGameplaySystem adsGameplaySystem;
    [Inject] private MatchThreeSignal.EndPlaySignal endPlaySignal;

    /// <summary>
    /// Resolved from the container on every access; assignments are ignored.
    /// </summary>
    private CanvasGUIQuitMatchThree _canvasQuitGame { get { return _container.Resolve<CanvasGUIQuitMatchThree>(); } set { } }

    private bool triggered;
    private bool quitting;
    public bool quitSurrendered;

    protected override void ExecuteSystem()
    {
    }

    public void TryToQuit()
    {
        // Once the player has won or lost, requests to quit do nothing here.
        bool hasntWin = !bookKeepingMatchThreeData.Win && _gameController.currentGameState != GameState.ON_LOSE;
        if (hasntWin)
        {
            if (bookKeepingMatchThreeData.playerAlreadyMove)
            {
                if (_canvasQuitGame != null)
                {
                    if (!triggered)
                    {
                        _canvasQuitGame.SetCanvasActive(true);
                    }
                    else
                    {
                        _canvasQuitGame.SetCanvasActive(false);
                    }
                }
            }
            else
            {
                endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.QUIT_NO_MOVE);
                QuitToEnvironment();
            }
        }
    }

    public void QuitToEnvironment()
    {
        // The quitting flag makes repeated calls load the scene only once, even though it is never
        // cleared.
        if (!quitting)
        {
            bookKeepingUiData.IsBackButtonEnabled = true;
            // Stores the game state at exit in the load bookkeeping before the scene changes.
            bookKeepingLoadData.lastGameState = _gameController.currentGameState;
            quitting = true;
            if (adsGameplaySystem != null && bookKeepingMatchThreeData.Win)
            {
                // If the ad call returns false, the scene loads immediately. Otherwise the load is
                // left to the callback.
                if (!adsGameplaySystem.TryToShowAdsInGameplay(() =>
                {
                    SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
                }))
                {
                    SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
                }
            }
            else
            {
                SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
            }
        }
    }

    /// <summary>
    /// Leaves the level for the scene it was started from (BookKeepingMatchThreeLoadData.originScene): the event map
    /// for a periodic challenge level, else the garden.
    /// </summary>
    public void QuitFromMatchThree()
    {
        if (bookKeepingMatchThreeLoadData.originScene == SOLLERIOConstants.Scenes.Productions.MAIN_MENU_EVENT)
        {
            SceneLoaderWrapper.LoadLoadingScreenToScene(bookKeepingMatchThreeLoadData.originScene, _sceneLoader);
        }
        else
        {
            QuitToEnvironment();
        }
    }

    /// <summary>
    /// Surrender goes through the lose flow with forceLose set, instead of loading a scene
    /// directly.
    /// </summary>
    public void QuitSurrender()
    {
        quitSurrendered = true;
        bookKeepingMatchThreeData.forceLose = true;
        _loseSystem.Execute();
    }
}
