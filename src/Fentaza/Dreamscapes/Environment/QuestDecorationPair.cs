/*
 * Serializable data containers for cinematics: quest-to-decoration pairs with grouping and sort
 * indices, and per-quest group default cutscenes with particle offsets. They hold values only, and
 * the constructors just fill in fields or defaults.
 */
using System.Collections.Generic;
using Slate;
using UnityEngine;
using UnityEngine.Events;
using AdvancedInspector;

namespace Fentaza.Dreamscapes.Environment
{
    [System.Serializable]
    public class QuestDecorationPair
    {
        public string QuestId;
        public string GroupId;
        public int GroupSortingIndex; //Grouped id's sort order
        public int GroupIdIndex; //Group id's sort order

        public string DecorationId;

        /// <summary>
        /// The public constructor is the only way for other code to create a pair without
        /// reflection.
        /// </summary>
        private QuestDecorationPair(){}
        public QuestDecorationPair(string questId, string groupId, string decorationId)
        {
            QuestId = questId;
            GroupId = groupId;
            DecorationId = decorationId;
        }
    }

    [System.Serializable]
    public class CinematicQuestData
    {
        public string QuestId;
        public List<QuestGroupDefaultCutscenePair> GroupWithDefaultCutscenes;
        public List<CinematicParticleOffset> GlobalParticle;

        /// <summary>
        /// Stores the given lists by reference, so changes made through the caller's lists show up
        /// here.
        /// </summary>
        public CinematicQuestData(string questId, List<QuestGroupDefaultCutscenePair> groupWithDefaultCutscenes, List<CinematicParticleOffset> globalParticle)
        {
            QuestId = questId;
            GroupWithDefaultCutscenes = groupWithDefaultCutscenes;
            GlobalParticle = globalParticle;
        }
    }

    [System.Serializable]
    public class QuestGroupDefaultCutscenePair
    {
        public string GroupKey;
        public Cutscene DefaultCutscene;
        public SortDirection SortingDirection;
        public float DelayPerIndex;
        public float DecorationObjectChangeTime;
        public List<CinematicParticleOffset> CinematicParticleOffsetList;
        public bool FoldParticleList;
        public Transform FocusPoint;

        /// <summary>
        /// Starts with no cutscene, no delay, no sort direction and an empty particle list;
        /// FocusPoint and DecorationObjectChangeTime keep their default values.
        /// </summary>
        public QuestGroupDefaultCutscenePair(string groupKey)
        {
            GroupKey = groupKey;
            DefaultCutscene = null;
            DelayPerIndex = 0f;
            SortingDirection = SortDirection.None;
            CinematicParticleOffsetList = new List<CinematicParticleOffset>();
            FoldParticleList = false;
        }
    }

    [System.Serializable]
    public class CinematicParticleOffset
    {
        public string ParticleId;
        public Vector3 PositionOffset;
        public float TimeOffset;

        /// <summary>
        /// Starts with an empty id, zero offset and zero time.
        /// </summary>
        public CinematicParticleOffset()
        {
            ParticleId = string.Empty;
            PositionOffset = Vector3.zero;
            TimeOffset = 0f;
        }
    }
}
