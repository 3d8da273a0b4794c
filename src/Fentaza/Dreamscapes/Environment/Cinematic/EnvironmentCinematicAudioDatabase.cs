/*
 * Editor-creatable ScriptableObject database that loads and caches SerializedCinematicAudioData
 * entries by id from a Resources folder.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "EnvironmentCinematicAudioDatabase", menuName = "Dreamscapes/Create Environment Cinematic Audio Database")]
    public class EnvironmentCinematicAudioDatabase : ResourcesDatabase<SerializedCinematicAudioData, AudioClip>
    {
    }
}
