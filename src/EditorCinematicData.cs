/*
 * Holds one CinematicQuestData in a ScriptableObject asset, and SetData overwrites it.
 */
using Fentaza.Dreamscapes.Environment;
using UnityEngine;

public class EditorCinematicData : ScriptableObject, IResourcesDataModel<CinematicQuestData>
{
    public CinematicQuestData data;

    public void SetData(string id, CinematicQuestData data)
    {
        this.data = data;
    }
}
