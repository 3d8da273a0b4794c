/*
 * ScriptableObject data model that pairs a quest id with the SlateDirectorCutscene played for it,
 * as loaded by the cinematic database. Both values are serialized private fields, so they persist
 * in the asset. The property setters are private, so only the constructor and SetData can change
 * them. The controller reads Cinematic for its timeline and length.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using UnityEngine;

    public class SerializedCinematicData : ScriptableObject, IResourcesDataModel<SlateDirectorCutscene>
    {
        [SerializeField]
        private string questId;

        [SerializeField]
        private SlateDirectorCutscene cinematic;

        public SerializedCinematicData(string questId, SlateDirectorCutscene cinematic)
        {
            this.QuestId = questId;
            this.Cinematic = cinematic;
        }

        /// <summary>
        /// Read-only from outside; only the constructor and SetData assign the quest id.
        /// </summary>
        public string QuestId
        {
            get
            {
                return questId;
            }
            private set
            {
                this.questId = value;
            }
        }

        public SlateDirectorCutscene Cinematic {
            get
            {
                return cinematic;
            }
            private set
            {
                this.cinematic = value;
            }
        }

        /// <summary>
        /// Replaces both values together, so the quest id and cutscene always change as a pair.
        /// </summary>
        public void SetData(string questId, SlateDirectorCutscene cinematic)
        {
            this.QuestId = questId;
            this.Cinematic = cinematic;
        }        
    }
}
