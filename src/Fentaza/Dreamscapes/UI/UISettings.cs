using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// The window groups of every scene that has a UI hierarchy.
  /// </summary>
  [CreateAssetMenu(fileName = "UISettings", menuName = "Dreamscapes/UISettings")]
  public class UISettings : ScriptableObject {
    public List<SceneWindowGroupStruct> sceneWindowGroupStruct = new List<SceneWindowGroupStruct>();
  }
}
