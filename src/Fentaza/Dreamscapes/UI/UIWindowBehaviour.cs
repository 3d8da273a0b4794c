using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// A window of the UI framework, shown while its state is visible. A window with a Canvas stays
  /// active and is shown or hidden through the Canvas, so its controllers keep listening.
  /// </summary>
  public class UIWindowBehaviour : MonoBehaviour {
    public EnumState state;

    /// <summary>
    /// Replace hides the states below this one; Overlay leaves them shown.
    /// </summary>
    public EnumWindowBehavior windowBehavior = EnumWindowBehavior.Replace;

    public event Action OnWindowActive_Evt;
    /// <summary>
    /// The inspector's hook for the window showing (e.g. a cutscene's Show).
    /// </summary>
    public UnityEvent onWindowActive = new UnityEvent();
    public event Action OnWindowInactive_Evt;
    /// <summary>
    /// The inspector's hook for the window hiding (e.g. an object shown only with the window).
    /// </summary>
    public UnityEvent onWindowInactive = new UnityEvent();

    public bool IsShown {
      get {
        Canvas canvas = GetComponentInChildren<Canvas>(true);
        return gameObject.activeSelf && (canvas == null || canvas.enabled);
      }
    }

    public void Show() {
      if (IsShown) {
        return;
      }
      gameObject.SetActive(true);
      Canvas canvas = GetComponentInChildren<Canvas>(true);
      if (canvas != null) {
        canvas.enabled = true;
      }
      OnWindowActive_Evt.SafeInvokeCallback();
      onWindowActive.Invoke();
    }

    public void Hide() {
      if (!IsShown) {
        return;
      }
      Canvas canvas = GetComponentInChildren<Canvas>(true);
      if (canvas != null) {
        canvas.enabled = false;
      } else {
        gameObject.SetActive(false);
      }
      OnWindowInactive_Evt.SafeInvokeCallback();
      onWindowInactive.Invoke();
    }
  }
}
