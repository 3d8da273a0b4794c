/*
 * Defines an asset type that can be created from the editor and holds a list of Slate cutscenes,
 * plus a serializable wrapper around a single cutscene reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    [CreateAssetMenu(menuName = "Cutscene/Cutscene Prefab Data")]
    public class CutscenePrefabDataSO: ScriptableObject
    {
        [SerializeField]
        public List<Slate.Cutscene> cutsceneDatas;
    }
    
    [System.Serializable]
    public class CutscenePrefab
    {
        public Slate.Cutscene cutscene;
    }
}
