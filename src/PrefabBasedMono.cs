/*
 * Base component holding a prefab asset and an override flag, with an overridable empty Reset.
 */
using AdvancedInspector;
using UnityEngine;

public class PrefabBasedMono : MonoBehaviour, IResetAble
{
    public bool overrideSelf;
    [DontAllowSceneObject]
    public GameObject objectPrefab;

    public virtual void Reset()
    {
    }
}
