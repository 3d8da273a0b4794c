/*
 * Play-on offer shown by CanvasResult after a loss. SetPlayOnData fills in the rule extension, the
 * booster names and a coin cost chosen by the loss count. PlayOn pays, extends the move or time
 * limit, spawns the listed boosters and resumes play. The panel claims the shared modal slot while
 * enabled and releases it when disabled. The back button surrenders, telling CanvasResult to show
 * the lose panel.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PanelPlayOn : MonoBehaviour
{
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private GameController _gameController;
    [Inject] private GameRule _gameRule;
    [Inject] private BoosterSystem _boosterSystem;
    [Inject] private GameplayUIStateManager _gameplayUIStateManager;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    private PlayOnData _playOnData;
    private int playOnCost;

    public Text textRuleExtender;
    public Text textBoosters;
    public Button buttonPlayOn;
    public Text textCost;
    public CanvasResult canvasResult;

    private void Reset()
    {
        textRuleExtender = transform.Find("Frame Play On Detail/Text Rule Extender").GetComponent<Text>();
        textBoosters = transform.Find("Frame Play On Detail/Text Boosters").GetComponent<Text>();
        buttonPlayOn = transform.Find("Button Play On").GetComponent<Button>();
        textCost = transform.Find("Button Play On/Text Cost").GetComponent<Text>();
    }

    private void Start()
    {
        buttonPlayOn.onClick.AddListener(PlayOn);
        // Registered once for the panel's life and removed in OnDestroy, so it stays subscribed
        // while the panel is hidden; that is why OnBackButtonPressed checks isActiveAndEnabled.
        _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
    }

    private void OnEnable()
    {
        // Takes the slot only when it is free and releases it only if it is still its own, so
        // another open modal is neither overwritten nor cleared.
        if (_gameplayUIStateManager.currentModal.Equals(GameModal.NONE))
        {
            _gameplayUIStateManager.currentModal = GameModal.DIALOG_PLAYON;
        }
    }

    private void OnDisable()
    {
        if (_gameplayUIStateManager.currentModal.Equals(GameModal.DIALOG_PLAYON))
        {
            _gameplayUIStateManager.currentModal = GameModal.NONE;
        }
    }

    private void OnDestroy()
    {
        buttonPlayOn.onClick.RemoveListener(PlayOn);
        _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
    }

    public void SetPlayOnData(PlayOnData playOnData)
    {
        _playOnData = playOnData;

        if (_gameRule is MoveLimitRule)
        {
            textRuleExtender.text = "Move + " + gameConfigGetter.GameConfig_Gameplay_GetAddTurnPerContinue().Value;
        }
        else if (_gameRule is TimeAttackRule)
        {
            textRuleExtender.text = "Time + " + _playOnData.timeRuleExtend;
        }

        textBoosters.text = string.Empty;
        // Names are joined with newlines and no trailing one, so two boosters give exactly two
        // lines.
        for (int i = 0, n = playOnData.boosters.Count; i < n; i++)
        {
            textBoosters.text += playOnData.boosters[i].name;
            if (i < n - 1)
            {
                textBoosters.text += "\n";
            }
        }

        // Losses 1, 2 and 3 use the first, second and third configured continue costs.
        if (bookKeepingMatchThreeData.loseCount == 1)
        {
            playOnCost = (int)gameConfigGetter.GameConfig_Gameplay_GetContinueCoin1().Value;
        }
        else if (bookKeepingMatchThreeData.loseCount == 2)
        {
            playOnCost = (int)gameConfigGetter.GameConfig_Gameplay_GetContinueCoin2().Value;
        }
        else if (bookKeepingMatchThreeData.loseCount == 3)
        {
            playOnCost = (int)gameConfigGetter.GameConfig_Gameplay_GetContinueCoin3().Value;
        }

        textCost.text = playOnCost.ToString();

        if (playerStateDataMutator.IsCoinEnough(playOnCost))
        {
            buttonPlayOn.interactable = true;
        }
        else
        {
            buttonPlayOn.interactable = false;
        }
    }

    public void PlayOn()
    {
        if (_gameRule is MoveLimitRule)
        {
            // For a move limit, the configured extra turns are added to currentProgress; for time
            // attack, this entry's timeRuleExtend is added.
            _gameRule.currentProgress += (int)gameConfigGetter.GameConfig_Gameplay_GetAddTurnPerContinue().Value;
        }
        else if (_gameRule is TimeAttackRule)
        {
            _gameRule.currentProgress += _playOnData.timeRuleExtend;
        }

        bookKeepingMatchThreeData.playOnCount++;
        playerStateDataMutator.UseCoin(playOnCost);
        int totalBoosterCount = _playOnData.boosters.Count;
        if (totalBoosterCount > 0)
        {
            _boosterSystem.SpawnInitBooster(_playOnData.boosters);
        }

        // Going back to ON_PLAYER_CHOOSE resumes play once the extension and boosters are applied.
        _gameController.ChangeGameState(GameState.ON_PLAYER_CHOOSE);
        gameObject.SetActive(false);
    }

    private void OnBackButtonPressed()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        canvasResult.SurrenderPlayOn();
        gameObject.SetActive(false);
    }
}
