/*
 * Editor-creatable ScriptableObject database that resolves SerializedCinematicData cutscene
 * entries by id from a Resources folder.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using UnityEngine;

    [CreateAssetMenu(fileName = "EnvironmentCinematicDatabase", menuName = "Dreamscapes/Create Environment Cinematic Database")]
    public class EnvironmentCinematicDatabase : ResourcesDatabase<SerializedCinematicData, SlateDirectorCutscene>
    {
    }
}
