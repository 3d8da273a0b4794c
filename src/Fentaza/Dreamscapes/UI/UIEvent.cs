/*
 * Turns UI requests into signals and turns state-change signals into changes of the UIModel state
 * stack. OnEnable subscribes this component's HandleChangeActiveState to the state signal and
 * passes the other signals straight to UIEventHandler; OnDisable removes the same pairs.
 * TriggerChangeActiveState fires the state signal. HandleChangeActiveState then changes the stack
 * and fires the window signal with the state that was left. Escape presses reach
 * UIEventHandler.HandleBackButton at most once per throttle interval.
 */
using System.Collections;


using ES2Types;
using Zenject;
using UnityEngine;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes.UI {
  public class UIEvent : MonoBehaviour {
    [Inject]
    private ChangeStateSignal _changeStateSignal;

    [Inject]
    private ChangeWindowSignal _changeWindowSignal;

    [Inject]
    private ChangeTabSignal _changeTabSignal;

    [Inject]
    private SetModalSignal _setModalSignal;

    [Inject]
    private SetMainCanvasVisibilitySignal _setMainCanvasVisibilitySignal;

    [Inject]
    private ShowModalSignal _showModalSignal;

    [Inject]
    private CloseModalSignal _closeModalSignal;

    [Inject]
    private ShowUISignal _showUISignal;

    [Inject]
    private HideUISignal _hideUISignal;

    [Inject]
    private UIModel _UIModel;

    [Inject]
    private UIEventHandler _UIEventHandler;

    /// <summary>
    /// False while a back-button press is being handled, and set true again after the throttle
    /// delay.
    /// </summary>
    private bool isBackButtonReady;
    /// <summary>
    /// Real-time seconds between accepted Escape presses.
    /// </summary>
    private float backButtonThrottleSeconds = 0.2f;
    private EnumState previousState;

    private void OnEnable() {
      // The handlers must match the ones in OnDisable exactly, or a disabled component keeps
      // receiving signals.
      _changeStateSignal.Listen(HandleChangeActiveState);
      _changeWindowSignal.Listen(_UIEventHandler.HandleChangeActiveWindow);
      _changeTabSignal.Listen(_UIEventHandler.HandleChangeActiveTab);
      _setMainCanvasVisibilitySignal.Listen(_UIEventHandler.HandleSetCanvasMainVisibility);
      _showModalSignal.Listen(_UIEventHandler.HandleShowModal);
      _closeModalSignal.Listen(_UIEventHandler.HandleCloseModal);
      _showUISignal.Listen(_UIEventHandler.HandleShowUIOnly);
      _hideUISignal.Listen(_UIEventHandler.HandleHideUIOnly);
    }

    private void OnDisable() {
      _changeStateSignal.Unlisten(HandleChangeActiveState);
      _changeWindowSignal.Unlisten(_UIEventHandler.HandleChangeActiveWindow);
      _changeTabSignal.Unlisten(_UIEventHandler.HandleChangeActiveTab);
      _setMainCanvasVisibilitySignal.Unlisten(_UIEventHandler.HandleSetCanvasMainVisibility);
      _showModalSignal.Unlisten(_UIEventHandler.HandleShowModal);
      _closeModalSignal.Unlisten(_UIEventHandler.HandleCloseModal);
      _showUISignal.Unlisten(_UIEventHandler.HandleShowUIOnly);
      _hideUISignal.Unlisten(_UIEventHandler.HandleHideUIOnly);
    }

    private void Awake() {
      isBackButtonReady = true;
    }

    private void Update() {
      ListenBackButtonEvent();
    }

    public void TriggerChangeActiveWindow(UIState targetState, EnumButtonBehavior buttonBehavior) {
      _changeWindowSignal.Fire(targetState, buttonBehavior);
    }

    /// <summary>
    /// Returns the last state passed to TriggerChangeActiveState, not the state that was active
    /// before it.
    /// </summary>
    public EnumState PreviousState {
      get { return previousState; }
    }

    /// <summary>
    /// Triggers change active state.
    /// </summary>
    /// <param name="buttonBehavior">Button behavior.</param>
    /// <param name="state">State.</param>
    public void TriggerChangeActiveState(EnumButtonBehavior buttonBehavior, EnumState state = EnumState.None, ModalStruct modalStruct = default(ModalStruct)) {
      //if state is modal then force modalId in the parameter not to be null
      if (state.Equals(EnumState.Modal)) {
        // A Modal request without a modalId only logs an error and fires no signal. With an id,
        // the state change fires before the modal data.
        if (modalStruct.modalId == null) {
          Debug.LogError("UI Event: parameter \"modalStruct\" is required to go to Modal State");
        } else {
          _changeStateSignal.Fire(buttonBehavior, state);
          _setModalSignal.Fire(modalStruct);
        }
      } else {
        //accept anyway.
        _changeStateSignal.Fire(buttonBehavior, state);
      }

      // Set even when a Modal request was rejected, and set to None when no state was passed.
      previousState = state;
    }

    public void TriggerChangeActiveTab(UITabBehaviour tabBehavior) {
      _changeTabSignal.Fire(tabBehavior);
    }

    public void TriggerSetMainCanvasVsibility(bool isVisible) {
      _setMainCanvasVisibilitySignal.Fire(isVisible);
    }

    /// <summary>
    /// Shows the state's windows over the others without changing the state stack; one modal at a
    /// time, closed by CloseModal.
    /// </summary>
    public void ShowModal(EnumState state) {
      _showModalSignal.Fire(state);
    }

    public void CloseModal() {
      _closeModalSignal.Fire();
    }

    /// <summary>
    /// Shows or hides the state's windows without changing the state stack.
    /// </summary>
    public void ShowUIOnly(EnumState state) {
      _showUISignal.Fire(state);
    }

    public void HideUIOnly(EnumState state) {
      _hideUISignal.Fire(state);
    }

    /// <summary>
    /// Push and go-to record the active state before changing the stack; pop uses the state that
    /// PopState returns. The window signal carries that state and the behaviour, and other
    /// behaviours do nothing. Example: with Main active, pushing Lives fires (Main, PushState), and
    /// popping Lives later fires the returned state with PopState.
    /// </summary>
    public void HandleChangeActiveState(EnumButtonBehavior buttonBehavior, EnumState targetState) {
      UIState prevState;

      switch (buttonBehavior) {
        case EnumButtonBehavior.PushState:
          prevState = _UIModel.activeState;
          _UIModel.PushState(targetState);
          this.TriggerChangeActiveWindow(prevState, EnumButtonBehavior.PushState);
          break;
        case EnumButtonBehavior.GoToState:
          prevState = _UIModel.activeState;
          _UIModel.GoToState(targetState);
          this.TriggerChangeActiveWindow(prevState, EnumButtonBehavior.GoToState);
          break;
        case EnumButtonBehavior.PopState:
          prevState = _UIModel.PopState();
          this.TriggerChangeActiveWindow(prevState, EnumButtonBehavior.PopState);
          break;
      }

    }

    private void ListenBackButtonEvent() {
      if (Input.GetKeyUp(KeyCode.Escape) && isBackButtonReady) {
        // A press is ignored while the previous one is still inside its throttle window.
        StartCoroutine(BackButtonCoroutine());
      }
    }

    private IEnumerator BackButtonCoroutine() {
      isBackButtonReady = false;
      _UIEventHandler.HandleBackButton();
      // Real-time wait, so the throttle also ends while Time.timeScale is zero.
      yield return new WaitForSecondsRealtime(backButtonThrottleSeconds);
      isBackButtonReady = true;
    }

  }
}
