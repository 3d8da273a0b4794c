using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// A button that changes the UI state when clicked: pushes or goes to its state, or pops the top
  /// one.
  /// </summary>
  [RequireComponent(typeof(Button))]
  public class UIChangeStateButton : MonoBehaviour {
    public EnumButtonBehavior buttonBehavior;
    public EnumState state;

    [Inject]
    private UIEvent _UIEvent;

    private void Awake() {
      GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    private void HandleClick() {
      _UIEvent.TriggerChangeActiveState(buttonBehavior, state);
    }
  }
}
