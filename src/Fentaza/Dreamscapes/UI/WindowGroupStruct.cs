using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// A window group prefab, the name its instance gets, and the windows built under it.
  /// </summary>
  [Serializable]
  public struct WindowGroupStruct {
    public string name;
    public GameObject windowGroupPrefab;
    public List<WindowStruct> windowList;
  }
}
