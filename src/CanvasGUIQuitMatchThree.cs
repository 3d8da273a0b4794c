/*
 * Runs the quit-confirmation window during match three. Opening pushes the quit UI state, fills
 * the goal-progress panels and pauses the game. Closing pops that state only if it is still
 * active, then unpauses. Quitting closes the window first, then surrenders through the quit
 * system.
 */
using System.Collections.Generic;
using Pathfinding;
using Fentaza;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.Tutorial;

public class CanvasGUIQuitMatchThree : MonoBehaviour, IResetAble {

	[Inject] DiContainer _container;
	[Inject] ZenjectSceneLoader _sceneLoader;

	[Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;
	[Inject] GameController _gameController;
	[Inject] QuitSystem _quitSystem;
	[Inject] UIModel _uiModel;
	[Inject] UIEvent _uiEvent;

	public Transform goalPanelListContainer;
	public GameObject goalPanelPrefab;

	private List<GUIPanelGoalIntro> GUIPanelGoalIntroList;
	/// <summary>
	/// The panels are built on the first open only; later opens update the same panels in place.
	/// </summary>
	private bool isGoalIniated = false;
	
	public void Reset() {
	}

	void Awake() {
		GUIPanelGoalIntroList = new List<GUIPanelGoalIntro>();
	}
	
	public void SetCanvasActive(bool active) {
		if(active) {
			_uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MatchThree_Quit);
			LoadGoalProgress();
			_gameController.PauseGame();
		}
		else {
			// The state is popped only while quit is the active state, so closing from another
			// state leaves the UI stack alone.
			if(_uiModel.activeState.Name.Equals(EnumState.MatchThree_Quit)) {
				_uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
			}
			_gameController.UnPauseGame();
		}
	}
	

	void LoadGoalProgress() {
		int goalLen = bookKeepingMatchThreeData.goalProgresses.Count;
		if ( ! isGoalIniated) {
			goalPanelListContainer.DestroyChildren();
		}
		
		for(int i = 0;i < goalLen;i++) {
			if ( ! isGoalIniated) {
				GUIPanelGoalIntro panelGoalIntro = _container.InstantiatePrefab(goalPanelPrefab).GetComponent<GUIPanelGoalIntro>();
                panelGoalIntro.transform.SetParent(goalPanelListContainer, false);
                panelGoalIntro.SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i], true);

				GUIPanelGoalIntroList.Add(panelGoalIntro);
			} else {
				// Updates, by index, the panels built on the first open, one for each goal that
				// existed then.
				GUIPanelGoalIntroList[i].SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i], true);
			}
		}
		isGoalIniated = true;
	}

	public void QuitMatchThree() {
		// Closing first pops the quit state and unpauses before the surrender runs.
		SetCanvasActive(false);
		_quitSystem.QuitSurrender();
	}

	public void Close() {
		SetCanvasActive(false);
	}

}
