/*
 * Creates, from the asset menu, a database asset whose entries are EditorCinematicData holding
 * CinematicQuestData.
 */
using UnityEngine;
using Fentaza.Dreamscapes.Environment;

[CreateAssetMenu(fileName = "EditorCinematicDatabase", menuName = "Dreamscapes/Create Editor Cinematic Database")]
public class EditorCinematicDatabase : AssetDbDatabase<EditorCinematicData, CinematicQuestData>
{
}
