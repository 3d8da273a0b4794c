/*
 * Serializable shapes that AreaDeserializer reads. MapContainer holds the spawn and camera points,
 * per-object structures and optional NPC data. Each GameObjectStructure carries a name, a
 * transform, sprite data, a child transform and a decoration surrogate.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    [System.Serializable]
    public class MapContainer
    {
        public Vector3 IsoSpawnPoint;
        public Vector3 CameraFocusPoint;
        public GameObjectStructure[] goStructs;
        public NpcsQuestManager.NpcData[] npcData;
    }

    [System.Serializable]
    public class GameObjectStructure
    {
        public string Name;
        public UnityTransformSurrogate transform;
        public UnitySpriteRendererSurrogate sprite;
        /// <summary>
        /// Applied to the SpriteContainer child, not to the object built from this structure.
        /// </summary>
        public UnityTransformSurrogate childTransform;
        public DecorationObjectSurrogate decorationObject;
    }
}
