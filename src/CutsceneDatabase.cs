/*
 * Ordered list of cutscene prefab names that CutsceneManager loads from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CutsceneDatabase : MonoBehaviour
{
    public List<string>         cutsceneName;
}
