using System;
using UnityEngine;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// One window of a window group: its prefab, how it starts and its canvas order.
  /// </summary>
  [Serializable]
  public struct WindowStruct {
    public GameObject windowPrefab;
    public bool isEnabledOnInit;
    public bool isCanvasEnabledOnInit;
    public int orderInLayer;
  }
}
