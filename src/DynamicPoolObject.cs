using UnityEngine;

/// <summary>
/// Marks an instance made by a DynamicPoolManager. It is free for reuse while inactive; hand it
/// back with DynamicPoolManager.DespawnObject.
/// </summary>
public class DynamicPoolObject : MonoBehaviour
{
}
