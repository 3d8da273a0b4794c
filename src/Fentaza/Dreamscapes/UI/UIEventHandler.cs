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
    /// Back closes the top state, unless it is the default state, a modal is open, back is
    /// disabled or a match-three scene's GameplayUIStateManager hands it to its windows.
    /// </summary>
    public void HandleBackButton() {
      if (!_bookKeepingUiData.IsBackButtonEnabled || modalState != EnumState.None || _UIModel.IsAtDefaultState || _gameplayUIStateManager != null) {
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
