/*
 * Result screen for a match-three level, driven by the after-state signal. On a win it shows the
 * win panel, awards stars, the collected coins and one level, then animates the coin counter. On a
 * loss it offers a paid play-on while play-on entries remain and no forced loss is set; otherwise
 * it shows the lose panel. The public methods are button targets that leave for the environment
 * scene, load the next level or retry the current one. SurrenderPlayOn is called by the play-on
 * panel to fall back to the lose panel.
 */
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasResult : MonoBehaviour
{
    [Inject] private GameStateSignal _gameStateAftereSignal;
    [Inject] private ZenjectSceneLoader _sceneLoader;
    [Inject] private LevelData _levelData;
    [Inject] private GameRule _gameRule;
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private CanvasLoadoutBooster _canvasLoadoutBooster;
    [Inject] private GameController _gameController;
    [Inject] private AnalyticsService _analyticsService;
    [Inject] private PlayerStateData playerStateData;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    public GameObject panelWin;
    public GameObject panelLose;
    public PanelPlayOn panelPlayOn;
    public Text textCoin;
    public Text textCollectedCoin;
    public Text textStar;
    public AudioClip audioClipWin;
    public AudioClip audioClipLose;

    /// <summary>
    /// Editor Reset hook that fills the panel references from child objects found by name, so
    /// renaming those children breaks the lookup.
    /// </summary>
    private void Reset()
    {
        panelWin = transform.Find("Panel Win").gameObject;
        panelLose = transform.Find("Panel Lose").gameObject;
        panelPlayOn = transform.Find("Panel Play On").GetComponent<PanelPlayOn>();       
    }

    private void Start()
    {
        panelWin.SetActive(false);
        panelLose.SetActive(false);
        _gameStateAftereSignal.Listen(OnGameStateAfterChanged);
    }

    public void BackToSelectLevel()
    {
        SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
    }

    public void Continue()
    {
        // When no level follows this one, the player goes back to the environment scene instead.
        LevelData nextLevel = LevelDataContainer.GetNextLevel(_levelData);
        if (nextLevel == null)
        {
            SceneLoaderWrapper.LoadLoadingScreen(SOLLERIOConstants.Scenes.Productions.ENVIRONMENT, _sceneLoader);
        }
        else
        {
            SceneLoaderWrapper.LoadGameplay(_sceneLoader, nextLevel, null);
        }
    }

    public void SurrenderPlayOn()
    {
        panelLose.SetActive(true);
    }

    public void Retry()
    {
        
        SceneLoaderWrapper.LoadGameplay(_sceneLoader, _levelData, null);
    }

    private void OnGameStateAfterChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_WIN)
        {
            panelWin.SetActive(true);
            AddSuccessCurrency();
        }
        else if (newGameState == GameState.ON_LOSE)
        {
            // loseCount indexes playOn starting from 1. With three entries, losses 1 to 3 show
            // playOn[0] to playOn[2]. The fourth loss, or any loss with forceLose set, shows the
            // lose panel.
            if (bookKeepingMatchThreeData.loseCount <= bookKeepingMatchThreeData.playOn.Length &&
                !bookKeepingMatchThreeData.forceLose)
            {
                panelLose.SetActive(false);
                panelPlayOn.gameObject.SetActive(true);
                panelPlayOn.SetPlayOnData(bookKeepingMatchThreeData.playOn[bookKeepingMatchThreeData.loseCount - 1]);
            }
            else
            {
                panelPlayOn.gameObject.SetActive(false);
                panelLose.SetActive(true);
            }
        }
    }

    private void AddSuccessCurrency()
    {
        // Captured before AddCoin so the counter animation starts from the balance the player had
        // before this win.
        int oldCoin = (int)playerStateData.coin.Value;
        if (_levelData.IsHardLevel)
        {
            playerStateDataMutator.AddStar((int)gameConfigGetter.GameConfig_Gameplay_GetStarPerHardLevel().Value);
        }
        else
        {
            playerStateDataMutator.AddStar((int)gameConfigGetter.GameConfig_Gameplay_GetStarPerNormalLevel().Value);
        }
        playerStateDataMutator.AddCoin(bookKeepingMatchThreeData.collectedCoin.Value,
            AnalyticsConst.CoinSource.COMPLETE_LEVEL);
        playerStateDataMutator.AddLevel(1);
        textStar.text = playerStateData.star.Value.ToString();
        StartCoroutine(AnimateCoinText(oldCoin));
    }

    private IEnumerator AnimateCoinText(int oldCoin)
    {
        textCoin.text = oldCoin.ToString();
        textCollectedCoin.text = bookKeepingMatchThreeData.collectedCoin.Value.ToString();
        // Each 0.1 second step moves up to 10 coins. For example, 25 collected gives steps of 10,
        // 10 and 5, and the shown total is clamped so it never passes the player's current coin
        // balance. The loop drains the shared collectedCoin value, so it reads 0 once the
        // animation ends.
        int additionAnimation = 10;
        WaitForSeconds waitCoin = new WaitForSeconds(0.1f);
        while (bookKeepingMatchThreeData.collectedCoin.Value > 0)
        {
            oldCoin += additionAnimation;
            oldCoin = Mathf.Clamp(oldCoin, 0, (int)playerStateData.coin.Value);
            textCoin.text = oldCoin.ToString();
            bookKeepingMatchThreeData.collectedCoin.Value -= Mathf.Min(additionAnimation,
                bookKeepingMatchThreeData.collectedCoin.Value);
            textCoin.text = oldCoin.ToString();
            textCollectedCoin.text = bookKeepingMatchThreeData.collectedCoin.Value.ToString();
            yield return waitCoin;
        }
    }

}
