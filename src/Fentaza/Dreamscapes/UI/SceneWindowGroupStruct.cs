using System;
using System.Collections.Generic;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// The window groups UIHierarchyGenerator builds in the scene of this name.
  /// </summary>
  [Serializable]
  public struct SceneWindowGroupStruct {
    public string sceneName;
    public List<WindowGroupStruct> windowGroupList;
  }
}
