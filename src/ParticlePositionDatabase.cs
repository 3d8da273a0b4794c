/*
 * Asset that stores particle placements, each tying a particle Id and a position to a quest and a
 * decoration object. GetDataOnRuntime answers from a cached lookup keyed by QuestId. GetData and
 * GetDataArray scan the list on every call and return the first match or all matches on both keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

[CreateAssetMenu(fileName = "ParticlePositionDatabase", menuName = "Dreamscapes/Create Particle Position Database")]
public class ParticlePositionDatabase : ScriptableObject
{
    [SerializeField]
    List<ParticleQuestDecorationPair> particlePosList;

    public List<ParticleQuestDecorationPair> ParticlePosList
    {
        get
        {
            return particlePosList;
        }

        set
        {
            particlePosList = value;
            particlePosLookup = null;
        }
    }

    /// <summary>
    /// Groups entries by QuestId for GetDataOnRuntime. It is built in Awake or on first use, and
    /// rebuilt after the list is set or entries are added or removed.
    /// </summary>
    ILookup<string, ParticleQuestDecorationPair> particlePosLookup;

    void Awake()
    {
        InitLookup();
    }

    void InitLookup()
    {
        // A null or empty list leaves the lookup null. GetDataOnRuntime then retries the build on
        // each call and returns null.
        if (particlePosList != null && particlePosList.Count > 0)
        {
            particlePosLookup = particlePosList.ToLookup(x => x.QuestId);
        }
    }

    public ParticleQuestDecorationPair GetDataOnRuntime(string questId, string decorationId)
    {
        if (particlePosLookup == null)
        {
            InitLookup();
        }
        if (particlePosLookup == null)
        {
            return null;
        }
        // Indexing the lookup with an unknown quest id yields an empty sequence, so the result is
        // null rather than an exception.
        return particlePosLookup[questId].FirstOrDefault(x => x.DecorationObjectID == decorationId);
    }

    public ParticleQuestDecorationPair[] GetDataArray(string questId, string decorationId)
    {
        // LINQ throws on a null source, so this requires particlePosList to have been assigned.
        return particlePosList.Where(x => (x.QuestId == questId && x.DecorationObjectID == decorationId)).ToArray();
    }

    public ParticleQuestDecorationPair GetData(string questId, string decorationId)
    {
        return particlePosList.FirstOrDefault(x => (x.QuestId == questId && x.DecorationObjectID == decorationId));
    }

    public void RemoveData(ParticleQuestDecorationPair data)
    {
        if (particlePosList != null)
        {
            // Removes the first equal entry. The pair class defines no Equals, so equality here is
            // by reference.
            particlePosList.Remove(data);
            particlePosLookup = null;
        }
    }

    public void AddParticlePositionData(ParticleQuestDecorationPair data)
    {
        if (particlePosList == null)
        {
            particlePosList = new List<ParticleQuestDecorationPair>();
        }
        particlePosList.Add(data);
        particlePosLookup = null;
    }

}

[Serializable]
public class ParticleQuestDecorationPair
{
    public string ParticleId;
    public string DecorationObjectID;
    public string QuestId;
    public Vector3 Position;
    public int SortingIndex;

    public ParticleQuestDecorationPair(string particleId, string decorationObjectId, string questId, Vector3 positition, int sortingIndex)
    {
        ParticleId = particleId;
        QuestId = questId;
        Position = positition;
        SortingIndex = sortingIndex;
        DecorationObjectID = decorationObjectId;
    }
}
