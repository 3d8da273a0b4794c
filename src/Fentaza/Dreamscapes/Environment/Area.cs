using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// One part of the garden: its decorations, where the player spawns and the camera looks, and
    /// the NPCs that stand in it. An area not yet unlocked is shown darkened.
    /// </summary>
    public class Area : MonoBehaviour
    {
        public Vector3 PlayerSpawnPoint;
        public Vector3 CameraFocusPoint;
        public List<NpcsQuestManager.NpcData> NpcDatas = new List<NpcsQuestManager.NpcData>();

        /// <summary>
        /// Decorations built from a saved map (AreaDeserializer); scene decorations are the
        /// DecorationObject components under this object.
        /// </summary>
        public List<DecorationObjectRuntime> decorationObjectList = new List<DecorationObjectRuntime>();

        static readonly Color darkenColor = new Color(.5f, .5f, .5f, 1);

        public bool IsRevealed { get; private set; }

        /// <summary>
        /// Null when the area has no data for this NPC.
        /// </summary>
        public NpcsQuestManager.NpcData GetNpcData(GameConstants.NpcId id)
        {
            return NpcDatas.Find(d => d.Id == id);
        }

        /// <summary>
        /// Lights the area's sprites up (revealed) or darkens them.
        /// </summary>
        public void SetRevealed(bool isRevealed)
        {
            IsRevealed = isRevealed;
            var color = isRevealed ? Color.white : darkenColor;
            var renderers = GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = color;
            }
        }
    }
}
