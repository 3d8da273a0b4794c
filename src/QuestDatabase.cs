/*
 * Asset that stores quest models and finds them by QuestId.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "QuestDatabase", menuName = "Dreamscapes/Environment/Data/Quest Database")]
public class QuestDatabase : ScriptableObject
{
    [SerializeField] private TextAsset textAsset;
    [SerializeField] private string outputFolder;
    
    [SerializeField, ReadOnly]
    private List<QuestModel> questModels = new List<QuestModel>();
    
    public QuestModel GetQuestModel(string id)
    {
        // An unknown id throws instead of returning null. With duplicate ids, the first match in
        // list order is returned.
        if (!questModels.Exists(q => q.QuestId == id))
        {
            throw new System.Exception("Cant find quest model with id: " + id);
        }
        return questModels.Find(q => q.QuestId == id);
    }
}
