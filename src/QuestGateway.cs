/*
 * Read-only quest database backed by the "questdata" asset bundle. Zenject's Initialize takes the
 * already-loaded bundle and creates the cache, so it must run before any lookup. GetItemById loads
 * a QuestModel by id on first request and keeps it in the cache, null results included. Adding or
 * removing data throws NotSupportedException. QuestModelStructure is a plain container for the
 * fields that describe a quest.
 */
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using Zenject;

public class QuestGateway : IInitializable, IQuestDataProvider, IBaseDatabase<QuestModel, QuestModelStructure>
{
    private const string assetBundleName = "questdata";
    private AssetBundle bundle;
    private Dictionary<string, QuestModel> questModelDict;

    public QuestModel AddData(string id, QuestModelStructure data)
    {
        throw new System.NotSupportedException();
    }

    public QuestModel GetItemById(string id)
    {
        // Misses load synchronously from the bundle and are cached even when null, so a missing id
        // is logged once and also returns null on later calls.
        if (!questModelDict.ContainsKey(id))
        {
            QuestModel model = bundle.LoadAsset<QuestModel>(id);
            questModelDict.Add(id, model);

            if (model == null)
            {
                Debug.LogError("There is no quest with id = " + id);
            }
        }
        return questModelDict[id];
    }

    public void RemoveData(string id)
    {
        throw new System.NotSupportedException();
    }

    public void Initialize()
    {
        string err;
        // The bundle must already be loaded; err is logged only in debug builds.
        LoadedAssetBundle loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out err);
        if(Debug.isDebugBuild)
        {
            Debug.Log(err);
        }

        // The AssetBundle that GetItemById loads quests from.
        bundle = loadedAssetBundle.m_AssetBundle;
        questModelDict = new Dictionary<string, QuestModel>();
    }
}

public class QuestModelStructure
{
    public string QuestId;
    public int Area;
    public int Cost;
    public int Day;
    public Dreamscapes.Quest.Quest.GoalType Goal;
    public string GroupId;
    public bool IsAreaRestored;
    public string[] Prerequisite;
    public int WaitingTime;
    public string[] ActiveNpcs;
    public float Weight;

    /// <summary>
    /// Copies each argument into its matching public field; the arrays are stored by reference.
    /// </summary>
    public QuestModelStructure(string questId, int area, int cost, int day, Dreamscapes.Quest.Quest.GoalType goal, string groupId, bool isAreaRestored, string[] prerequisite, int waitingTime, string[] activeNpcs, float weight)
    {
        QuestId = questId;
        Area = area;
        Cost = cost;
        Day = day;
        Goal = goal;
        GroupId = groupId;
        IsAreaRestored = isAreaRestored;
        Prerequisite = prerequisite;
        WaitingTime = waitingTime;
        ActiveNpcs = activeNpcs;
        Weight = weight;
    }
}
