/*
 * Builds one goal-intro panel per goal-progress entry when the scene starts, then plays a timed
 * enter, stay and exit sequence on the goal window. The exit step runs once, whether the sequence
 * ends or the play button is pressed first. It switches the game to the animation state, may push
 * the how-to-play screen, and moves the background music to match-three.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

public class CanvasGUIGoalIntroduction : MonoBehaviour {

	[Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject] private GameController _gameController;
	[Inject] private UIEvent _uiEvent;
	[Inject] private DiContainer _container;

	public GameObject panelGoalIntroductionPrefab;
	public Transform panelGoalIntroductionContainer;

	public Animator goalWindowAnimator;

	public float delayWaitForLoadingExitAnimation = 1f;
	public float delayGoalEnter = 0.3f;
	public float delayGoalStay = 0.5f;
	public float delayGoalExit = 0.7f;

	/// <summary>
	/// The first exit sets this flag, so whichever of the button press and the coroutine's end
	/// comes second does nothing.
	/// </summary>
	private bool windowExited;

	void Start() {
		int goalLen = bookKeepingMatchThreeData.goalProgresses.Count;
		for(int i = 0;i < goalLen;i++) {
			GUIPanelGoalIntro panelGoalIntro = _container.InstantiatePrefab(panelGoalIntroductionPrefab, panelGoalIntroductionContainer).GetComponent<GUIPanelGoalIntro>();
			panelGoalIntro.SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i], false);
		}
		StartCoroutine(InitialAnimation());
	}

	public void ClickPlayButton() {
		OnWindowExit();
	}

	IEnumerator InitialAnimation() {
		// With the defaults, 0.3 + 1, the window enters 1.3 s after Start. It exits 0.5 s later,
		// and the exit step runs after a further 0.7 s, about 2.5 s in all.
		yield return new WaitForSeconds(delayGoalEnter + delayWaitForLoadingExitAnimation);
		goalWindowAnimator.SetTrigger("Trigger-Enter");
		yield return new WaitForSeconds(delayGoalStay);
		goalWindowAnimator.SetTrigger("Trigger-Exit");
		yield return new WaitForSeconds(delayGoalExit);
		OnWindowExit();
	}

	public void OnWindowExit() {
		if(windowExited) return;
		windowExited = true;
		_gameController.ChangeGameState(GameState.ON_ANIMATION);
		// The how-to-play screen is pushed only for an unseen entity tutorial on a level that has
		// no level tutorial of its own.
		if(bookKeepingMatchThreeData.hasUnseenEntityTutorial && !bookKeepingMatchThreeData.hasLevelTutorial) _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MatchThree_HowToPlay);
		AudioControlManager.Instance.bgmManager.TransitionToMatchThree();
	}


}
