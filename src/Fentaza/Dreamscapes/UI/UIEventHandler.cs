using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// Shows and hides the windows after each UI change: the visible states of UIModel's stack, the
  /// states shown with ShowUIOnly and the open modal. Windows change at once (no transition), so the
  /// hide event fires right after.
  /// </summary>
  public class UIEventHandler : MonoBehaviour {
    public delegate void OnUiTransitionEvent(UIState uiState);

    public static event OnUiTransitionEvent OnUiHideFinishedEvent;

    [Inject]
    private UIModel _UIModel;

    [Inject]
    private UIEvent _UIEvent;

    [Inject]
    private BookKeepingUiData _bookKeepingUiData;

    [Inject]
    private UIModelStateChangedSignal _uiModelStateChangedSignal;

    /// <summary>
    /// Bound in the match-three scenes, whose windows take back from its event.
    /// </summary>
    [InjectOptional]
    private GameplayUIStateManager _gameplayUIStateManager;

    /// <summary>
    /// The states whose windows listen to GameplayUIStateManager's back event: the level's HUD, out
    /// of moves, the advice, the booster pack offer and the loadout.
    /// </summary>
    private static readonly HashSet<EnumState> gameplayBackStates = new HashSet<EnumState> {
      EnumState.MatchThree_InGame, EnumState.MatchThree_OutOfMoves, EnumState.MatchThree_Advice,
      EnumState.MoreHammer, EnumState.Generic_Loadout
    };

    private readonly HashSet<EnumState> uiOnlyStates = new HashSet<EnumState>();
    private EnumState modalState = EnumState.None;

    public void HandleChangeActiveWindow(UIState prevState, EnumButtonBehavior buttonBehavior) {
      RefreshWindows();
      _uiModelStateChangedSignal.Fire(buttonBehavior, _UIModel.activeState.Name);
    }

    public void HandleShowModal(EnumState state) {
      modalState = state;
      RefreshWindows();
    }

    public void HandleCloseModal() {
      modalState = EnumState.None;
      RefreshWindows();
    }

    public void HandleShowUIOnly(EnumState state) {
      uiOnlyStates.Add(state);
      RefreshWindows();
    }

    public void HandleHideUIOnly(EnumState state) {
      uiOnlyStates.Remove(state);
      RefreshWindows();
    }

    /// <summary>
    /// Shows the chosen tab and hides the other tabs beside it.
    /// </summary>
    public void HandleChangeActiveTab(UITabBehaviour tabBehaviour) {
      foreach (UITabBehaviour tab in tabBehaviour.transform.parent.GetComponentsInChildren<UITabBehaviour>(true)) {
        if (tab.transform.parent == tabBehaviour.transform.parent) {
          tab.gameObject.SetActive(tab == tabBehaviour);
        }
      }
    }

    public void HandleSetCanvasMainVisibility(bool isVisible) {
      foreach (CanvasGroup group in _UIModel.canvasGroup) {
        group.blocksRaycasts = isVisible;
        Canvas canvas = group.GetComponent<Canvas>();
        if (canvas != null) {
          canvas.enabled = isVisible;
        }
      }
    }

    /// <summary>
    /// Back closes the top state, unless it is the default state, a modal is open or back is
    /// disabled. In a match-three scene the windows that listen to GameplayUIStateManager's back
    /// event get it instead, so one press is handled once.
    /// </summary>
    public void HandleBackButton() {
      if (!_bookKeepingUiData.IsBackButtonEnabled || modalState != EnumState.None) {
        return;
      }
      if (_gameplayUIStateManager != null && gameplayBackStates.Contains(_UIModel.activeState.Name)) {
        _gameplayUIStateManager.OnBackButtonPressed();
        return;
      }
      if (_UIModel.IsAtDefaultState) {
        return;
      }
      _UIEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
    }

    private void RefreshWindows() {
      HashSet<EnumState> visible = _UIModel.GetVisibleStates();
      visible.UnionWith(uiOnlyStates);
      if (modalState != EnumState.None) {
        visible.Add(modalState);
      }

      // The windows leaving hide before the ones coming show, so what a hide undoes (e.g. a
      // Camera2DPanAndZoomSetter's pan and zoom lock) is redone by the window that shows.
      var hidden = new List<EnumState>();
      foreach (UIWindowBehaviour window in _UIModel.AllWindowBehaviours) {
        if (!visible.Contains(window.state) && window.IsShown) {
          window.Hide();
          if (!hidden.Contains(window.state)) {
            hidden.Add(window.state);
          }
        }
      }
      foreach (UIWindowBehaviour window in _UIModel.AllWindowBehaviours) {
        if (visible.Contains(window.state)) {
          window.Show();
        }
      }

      foreach (EnumState state in hidden) {
        if (OnUiHideFinishedEvent != null) {
          OnUiHideFinishedEvent(new UIState(state));
        }
      }
    }
  }
}
