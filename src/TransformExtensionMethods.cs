using UnityEngine;

public static class TransformExtensionMethods
{
    /// <summary>
    /// Destroys every child of the transform. Immediate (the default) removes them at once, so the
    /// transform is empty when the call returns; otherwise they go at the end of the frame.
    /// </summary>
    public static void DestroyChildren(this Transform transform, bool immediate = true)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (immediate)
                Object.DestroyImmediate(child);
            else
                Object.Destroy(child);
        }
    }
}
