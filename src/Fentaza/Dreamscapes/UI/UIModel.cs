using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// The UI state stack and the windows of each state. The bottom entry is the scene's default state:
  /// it is never popped. PushState adds a state; GoToState unwinds to the state when it is already in
  /// the stack, else adds it over the current one, which shows again when it is popped.
  /// </summary>
  public class UIModel : MonoBehaviour {
    public EnumState defaultState = EnumState.MainMenu;

    /// <summary>
    /// The main canvases: made non-interactable during scripted sequences, hidden by
    /// SetMainCanvasVisibilitySignal.
    /// </summary>
    public CanvasGroup[] canvasGroup = new CanvasGroup[0];

    private readonly List<UIState> stateStack = new List<UIState>();
    private readonly Dictionary<EnumState, List<UIWindowBehaviour>> windows = new Dictionary<EnumState, List<UIWindowBehaviour>>();

    public UIState activeState { get; private set; }
    public UIState prevState { get; private set; }

    public bool IsAtDefaultState {
      get { return stateStack.Count <= 1; }
    }

    private void Awake() {
      Init();
    }

    public void Init() {
      stateStack.Clear();
      stateStack.Add(new UIState(defaultState));
      activeState = stateStack[0];
      prevState = activeState;
    }

    public void AssignWindowBehaviour(UIWindowBehaviour windowBehaviour) {
      List<UIWindowBehaviour> list;
      if (!windows.TryGetValue(windowBehaviour.state, out list)) {
        list = new List<UIWindowBehaviour>();
        windows.Add(windowBehaviour.state, list);
      }
      list.Add(windowBehaviour);
    }

    public IEnumerable<UIWindowBehaviour> AllWindowBehaviours {
      get { return windows.Values.SelectMany(list => list); }
    }

    /// <summary>
    /// The state's first window decides; a state without windows replaces.
    /// </summary>
    public EnumWindowBehavior GetEnumWindowBehavior(EnumState state) {
      List<UIWindowBehaviour> list;
      return windows.TryGetValue(state, out list) && list.Count > 0 ? list[0].windowBehavior : EnumWindowBehavior.Replace;
    }

    /// <summary>
    /// The states whose windows show: from the top of the stack down to the first that replaces.
    /// </summary>
    public HashSet<EnumState> GetVisibleStates() {
      var visible = new HashSet<EnumState>();
      for (int i = stateStack.Count - 1; i >= 0; i--) {
        visible.Add(stateStack[i].Name);
        if (GetEnumWindowBehavior(stateStack[i].Name) == EnumWindowBehavior.Replace) {
          break;
        }
      }
      return visible;
    }

    public void PushState(EnumState state) {
      prevState = activeState;
      activeState = new UIState(state);
      stateStack.Add(activeState);
    }

    public void GoToState(EnumState state) {
      prevState = activeState;
      int index = stateStack.FindIndex(s => s.Name == state);
      if (index >= 0) {
        stateStack.RemoveRange(index + 1, stateStack.Count - index - 1);
      } else {
        stateStack.Add(new UIState(state));
      }
      activeState = stateStack[stateStack.Count - 1];
    }

    /// <summary>
    /// Returns the state left; at the default state nothing is popped and the default is returned.
    /// </summary>
    public UIState PopState() {
      prevState = activeState;
      if (stateStack.Count > 1) {
        stateStack.RemoveAt(stateStack.Count - 1);
      }
      activeState = stateStack[stateStack.Count - 1];
      return prevState;
    }
  }
}
