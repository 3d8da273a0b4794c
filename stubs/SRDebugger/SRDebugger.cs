// Stand-in for SRDebugger and SRF: the debug panel's entry point (the panel: OptionsPanel.cs) and the SRF extension methods the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Raised by the game's SROptions when an option changes.</summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

public static class SRDebug
{
    private static GameObject debugger;

    /// <summary>Starts the debugger once: its corner trigger, which opens the options panel, stays across scene loads.</summary>
    public static void Init()
    {
        if (debugger != null) return;
        debugger = SRDebugger.OptionsPanel.Create();
        Debug.Log("[SRDebugger] Initialized");
    }
}

namespace SRF
{
    public static class SRFGameObjectExtensions
    {
        /// <summary>Sets the layer of the object and of every object below it.</summary>
        public static void SetLayerRecursive(this GameObject o, int layer)
        {
            o.layer = layer;
            foreach (Transform child in o.transform) SetLayerRecursive(child.gameObject, layer);
        }
    }

    public static class SRFTransformExtensions
    {
        /// <summary>The direct children, in order.</summary>
        public static IEnumerable<Transform> GetChildren(this Transform t)
        {
            for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
        }
    }
}
