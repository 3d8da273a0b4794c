using UnityEngine;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// A tab page of a window; ChangeTabSignal shows it and hides its sibling tabs.
  /// </summary>
  public class UITabBehaviour : MonoBehaviour {
  }
}
