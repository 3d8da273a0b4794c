/*
 * Quest asset that combines gameplay fields copied in by SetData with assigned decoration groups
 * and camera, edit-mode and NPC settings. DecorationObject resolves the model it shows through
 * GetDecorationModel, using a group key and a variant index.
 */
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Dreamscapes.Quest;

[CreateAssetMenu(fileName = "QuestData", menuName = "Dreamscapes/Environment/Data/Quest Data")]
public class QuestModel : ScriptableObject, IResourcesDataModel<QuestModelStructure>
{
    public Quest.GoalType Goal;
    public string QuestId;
    public string GroupId;

    public string[] Prerequisite;
    public string[] ActiveNpcs;
    
    public int Area;
    public int Day;
    public int Cost;
    public int WaitingTime;
    public bool IsAreaRestored;
    
    [Header("Decorations"), Space]
    [ReadOnly] public List<Sprite> DecorationIcons;
    /// <summary>
    /// Each group's Key is matched by QuestState.Group, and its Value list is indexed by the
    /// selected decoration index.
    /// </summary>
    [ReadOnly, DontAllowSceneObject] public List<StringDecorationModelsPair > DecorationModelsGroup;

    [Header("Cinematics"), Space]
    public bool IsOverrideCameraTarget;
    public Vector3 CameraTargetPosition;

    [Header("Decorate Edit"), Space]
    public Vector3 DecorateEditPosition;
    public Sprite DecorateEditIcon;

    [Header("Npc"), Space]
    public List<NpcsQuestManager.NpcData> CinematicNpcDatas;
    
    public string DialogueId
    {
        get
        {
            return QuestId;
        }
    }

    /// <summary>
    /// Only the gameplay fields are copied here; decoration, cinematic, edit and NPC fields are
    /// left unchanged.
    /// </summary>
    public void SetData(string id, QuestModelStructure data)
    {
        QuestId = id;
        Goal = data.Goal;
        GroupId = data.GroupId;
        Prerequisite = data.Prerequisite;
        ActiveNpcs = data.ActiveNpcs;
        Area = data.Area;
        Day = data.Day;
        Cost = data.Cost;
        WaitingTime = data.WaitingTime;
        IsAreaRestored = data.IsAreaRestored;
    }

    public DecorationModel GetDecorationModel(string group, int index)
    {
        // An unknown group throws. With duplicate keys the first group wins, and an index outside
        // its Value list throws from the indexer.
        if (DecorationModelsGroup.Exists(p => p.Key == group) == false)
        {
            throw new System.Exception("Invalid when searching for DecorationModel with group " + group + " in " + QuestId);
        }
        return DecorationModelsGroup.Find(p => p.Key == group).Value[index];
    }

    public StringDecorationModelsPair GetMainGroup()
    {
        // Requires at least one group flagged IsMain. If several are flagged, the first in list
        // order is returned.
        if (DecorationModelsGroup.Any(g => g.IsMain) == false)
        {
            throw new System.SystemException(QuestId + "has no Main Group");
        }

        return DecorationModelsGroup.First(g => g.IsMain);
    }

    [System.Serializable]
    public class StringDecorationModelsPair
    {
        public string Key;
        public bool IsMain;
        public List<DecorationModel> Value;
    }
}
