/*
 * One actor entry: a group name to bind to and a prefab name to load from Resources.
 */
using UnityEngine;

[System.Serializable]
public class CutsceneData
{
    public string         groupName;
    public string         actorNameInResources;
    
    public GameObject     actor;
}
