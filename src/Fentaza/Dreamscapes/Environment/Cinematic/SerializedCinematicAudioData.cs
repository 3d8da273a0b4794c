/*
 * ScriptableObject data model that pairs an AudioClip with its id for the cinematic audio
 * database. Both values live in serialized private fields, so they are saved with the asset. The
 * public properties read and write them. SetData and the constructor fill both at once.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using UnityEngine;

    public class SerializedCinematicAudioData : ScriptableObject, IResourcesDataModel<AudioClip>
    {
        [SerializeField]
        private AudioClip audio;

        [SerializeField]
        private string id;

        public SerializedCinematicAudioData(AudioClip audio, string id)
        {
            this.Audio = audio;
            this.Id = id;
        }

        /// <summary>
        /// Fills both fields in one call; the id comes first here, unlike the constructor.
        /// </summary>
        public void SetData(string id, AudioClip audio)
        {
            this.Audio = audio;
            this.Id = id;
        }

        public AudioClip Audio
        {
            get
            {
                return audio;
            }
            set
            {
                this.audio = value;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                this.id = value;
            }
        }
    }
}
