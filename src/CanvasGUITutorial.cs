/*
 * Pages through the entity tutorials held by the tutorial manager, showing each one's localized
 * name, icon, image and description. When the how-to-play state is pushed, it jumps to the unseen
 * tutorial index if that index is valid, clears the index and pauses the game. When that state is
 * popped, it unpauses. Button listeners and the window signal are attached in OnEnable and
 * detached in OnDisable.
 */
using System;
using Pathfinding;
using Fentaza;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasGUITutorial : MonoBehaviour, IResetAble {
	[Inject] GameController _gameController;
	[Inject] GameplayTutorialManager _gameplayTutorialManager;
	[Inject] UIEvent _uiEvent;
	[Inject] UIModel _uiModel;
	[Inject] ChangeWindowSignal _changeWindowSignal;
	[Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;

	Canvas _canvas;
	/// <summary>
	/// A zero-based page index into the manager's tutorial list; PrevPage and NextPage keep it
	/// within 0 to Count - 1.
	/// </summary>
	private int currPage;

	public Text tutorialNameText;
	public Image tutorialEntityImage;
	public Image tutorialImage;
	public Text tutorialDescriptionText;
	public Button buttonPrev;
	public Button buttonNext;
	
	public void Reset() {
	}

	void Awake() {
		_canvas = GetComponent<Canvas>();
	}

	void OnEnable() {
		buttonPrev.onClick.AddListener(PrevPage);
		buttonNext.onClick.AddListener(NextPage);
		_changeWindowSignal.Listen(HandleUIWindowChanged);
	}

	void Start() {
		buttonPrev.interactable = false;
		buttonPrev.gameObject.SetActive(false);
		
		// With zero or one tutorial the next button is hidden from the start; the previous button
		// always starts hidden at page 0.
		if(_gameplayTutorialManager.entitySpecficTutorialDataList.Count <= 1) {
			buttonNext.interactable = false;
			buttonNext.gameObject.SetActive(false);
		}
		
		RefreshPage();
	}

	void OnDisable() {
		buttonPrev.onClick.RemoveListener(PrevPage);
		buttonNext.onClick.RemoveListener(NextPage);
		_changeWindowSignal.Unlisten(HandleUIWindowChanged);
	}

	void HandleUIWindowChanged(UIState prevState, EnumButtonBehavior buttonBehavior) {
		if(_uiModel.activeState.Name.Equals(EnumState.MatchThree_HowToPlay) && buttonBehavior == EnumButtonBehavior.PushState) {
			// The index is used only when it is in range, and -1 means none. With 3 tutorials,
			// index 2 opens page 2, while index 3 keeps the current page.
			if(bookKeepingMatchThreeData.unseenTutorialIndex != -1 && bookKeepingMatchThreeData.unseenTutorialIndex < _gameplayTutorialManager.entitySpecficTutorialDataList.Count) {
				currPage = bookKeepingMatchThreeData.unseenTutorialIndex;
			}
			RefreshPage();
			// Cleared either way, so a later push reopens at the last viewed page rather than the
			// same tutorial.
			bookKeepingMatchThreeData.unseenTutorialIndex = -1;
			_gameController.PauseGame();
		}
		
		// A separate check: the push test reads the active state, but the pop test reads the state
		// being left.
		if(prevState.Name.Equals(EnumState.MatchThree_HowToPlay) && buttonBehavior == EnumButtonBehavior.PopState) {
			_gameController.UnPauseGame();
		}
	}

	public void PrevPage() {
		if(currPage > 0) {
			currPage -= 1;
			RefreshPage();
		}
	}

	public void NextPage() {
		if(currPage < _gameplayTutorialManager.entitySpecficTutorialDataList.Count - 1) {
			currPage += 1;
			RefreshPage();
		}
	}

	void RefreshPage() {
		// With an empty list, nothing on the page changes.
		if(currPage < _gameplayTutorialManager.entitySpecficTutorialDataList.Count) {
			string entityName = LocalizationWrapper.GetTranslation("Pieces/" + _gameplayTutorialManager.entitySpecficTutorialDataList[currPage].expectedEntityData.name, true);
			tutorialNameText.text = entityName;
			tutorialEntityImage.sprite = _gameplayTutorialManager.entitySpecficTutorialDataList[currPage].tutorialIcon;
			
			tutorialImage.sprite = _gameplayTutorialManager.entitySpecficTutorialDataList[currPage].tutorialSprite;

			string descriptionName = LocalizationWrapper.GetTranslation("How to Play/" + _gameplayTutorialManager.entitySpecficTutorialDataList[currPage].expectedEntityData.name, true);
			tutorialDescriptionText.text = descriptionName;
			buttonPrev.interactable = currPage > 0;
			buttonPrev.gameObject.SetActive(currPage > 0);
			// Next shows only when there are several pages and this is not the last; with 3 pages,
			// page 2 hides it.
			buttonNext.interactable = _gameplayTutorialManager.entitySpecficTutorialDataList.Count > 1 && currPage < _gameplayTutorialManager.entitySpecficTutorialDataList.Count - 1;
			buttonNext.gameObject.SetActive(_gameplayTutorialManager.entitySpecficTutorialDataList.Count > 1 && currPage < _gameplayTutorialManager.entitySpecficTutorialDataList.Count - 1);
		}
	}

	public void Close() {
		// Popping the state reaches HandleUIWindowChanged, which unpauses the game.
		_uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
	}
}
