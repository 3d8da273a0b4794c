using UnityEngine;

/// <summary>
/// Small helpers shared by the board's components.
/// </summary>
public static class HelperMethod
{
    /// <summary>
    /// True when the layer is one of the mask's layers.
    /// </summary>
    public static bool CompareLayer(int layer, LayerMask mask)
    {
        return (mask.value & (1 << layer)) != 0;
    }
}
