/*
 * Reacts to game-state signals by showing the win result or hiding it on a loss. On a win it
 * changes the music, shows the currency header and result window with particles, moves the UI to
 * the result state and writes the coin totals. On a loss it hides the window and currency canvas
 * and disables the back button. Start takes its header references from the injected header view,
 * and OnDestroy releases the star-label subscription and the signal listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pathfinding;
using Spine.Unity;
using Fentaza;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasGUIResult : MonoBehaviour, IResetAble {

	[Inject] private GameStateSignal _gameStateAfterSignal;
	[Inject] private LevelData _levelData;
	[Inject] private AdviceSystem _adviceSystem;
	[Inject] private QuitSystem _quitSystem;
	[Inject] private LoseSystem _loseSystem;
	[Inject] private UIEvent _uievent;
	[Inject] private MatchThreePostWinManager _matchThreePostWinManager;

	[Inject] private MatchThreeSignal.EndPlaySignal endPlaySignal;
	[Inject] private PlayerStateData playerStateData;
	[Inject] private BookKeepingPlayerData bookKeepingPlayerData;
	[Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;

	public GameObject resultWindowContainer;
	public Button buttonBackToEnvironment;

	[Header("Win Stuff")] public Animator resultWindowAnimator;
	public GameObject particleWin;
	public Text textCollectedCoin;

	public GameObject textTapToContinue;

	[Inject] HeaderUIViewController _headerUI;
	Text textCoin;
	Canvas canvasUICurrency;
	Animator headerWindowAnimator;

	IDisposable disposableStar;

	public void Reset() {
		
	}

	void Awake() {
		_gameStateAfterSignal.Listen(OnGameStateAfterChanged);
	}

	void Start() {
		// Keeps the header star label in step with the player's star count until OnDestroy
		// disposes it.
		disposableStar = playerStateData.star.SubscribeToText(_headerUI.labelStar);
		
		headerWindowAnimator = _headerUI.GetComponentInChildren<Animator>();

		// Unity's GetComponentInChildren searches the header object itself as well as its children
		// and returns the first match.
		canvasUICurrency = _headerUI.GetComponentInChildren<Canvas>();
		textCoin = _headerUI.labelCoin;
	}

	void OnDestroy() {
		disposableStar.Dispose();
		_gameStateAfterSignal.Unlisten(OnGameStateAfterChanged);
	}

	/// <summary>
	/// Only ON_WIN and ON_LOSE act; any other state is ignored.
	/// </summary>
	void OnGameStateAfterChanged(GameState newGameState) {
		if(newGameState == GameState.ON_WIN) {
			OnWin();	
		}
		else if(newGameState == GameState.ON_LOSE) {
			OnLose();
		}
	}

	public void SetButtonBackToEnvironment(bool enabled) {
		buttonBackToEnvironment.enabled = enabled;
	}

	/// <summary>
	/// The post-win steps (e.g. a milestone reward) run one a press first; the button is disabled
	/// once the quit starts, so a second tap cannot start another.
	/// </summary>
	public void BackToEnvironment() {
        // The button is disabled only when the post-win manager returns true; otherwise it stays
        // usable for the next press.
        if (_matchThreePostWinManager.BackToEnvironmentAfterWin()) {
            SetButtonBackToEnvironment(false);
        }
	}

	public void SurrenderPlayOn() {
        // The button is disabled before the lose system runs, so a second press cannot repeat the
        // play-on.
        SetButtonBackToEnvironment(false);
		_loseSystem.SurrenderPlayOn();
	}

    void OnWin() {
        AudioControlManager.Instance.bgmManager.TransitionToWin();
		canvasUICurrency.enabled = true;
		headerWindowAnimator.SetTrigger("Trigger-Enter");
		// Gone to, as the event result does: the win-level bar shows over the result on that change.
		_uievent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MatchThree_Result);

		resultWindowContainer.SetActive(true);
		resultWindowAnimator.SetTrigger("Trigger-Enter");
		
		particleWin.SetActive(true);

		int collectedCoinThisLevel = bookKeepingMatchThreeData.collectedCoin.Value;
		BeginAnimateCoin();
	}

	void OnLose() {
		resultWindowContainer.SetActive(false);
		canvasUICurrency.enabled = false;
		// On a loss the back button stays disabled, since only the win path re-enables it.
		SetButtonBackToEnvironment(false);
	}

	void BeginAnimateCoin() {
		int beforeCoin = bookKeepingMatchThreeData.coinBegin;
		StartCoroutine(AnimateCoinText(beforeCoin));
	}
	
	IEnumerator AnimateCoinText(int oldCoin) {
		// The button and tap prompt are hidden while the labels are written and shown again
		// afterwards. The header label ends at the player's current coin total, and the result
		// label shows the coins collected this level. The coroutine then yields once and ends.
		buttonBackToEnvironment.enabled = false;
		textTapToContinue.SetActive(false);

		textCoin.text = oldCoin.ToString();

		textCoin.text = playerStateData.coin.Value.ToString();
		textCollectedCoin.text = bookKeepingMatchThreeData.collectedCoin.Value.ToString();

		buttonBackToEnvironment.enabled = true;
		textTapToContinue.SetActive(true);

		yield return null;
	}
}
