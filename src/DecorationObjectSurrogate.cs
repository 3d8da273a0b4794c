/*
 * Converts an IDecorationObject to and from a serializable record of its ID, a copy of each of its
 * quest states and which one is active. SetSerializedData fills the surrogate from a live object,
 * and GetSerializedData writes the stored values back into an existing object.
 */
using System;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;
using Zenject;
using System.Linq;
using System.Linq.Expressions;

[Serializable]
public class DecorationObjectSurrogate : ISurrogateClass<IDecorationObject>
{
    public string ID;
    public QuestStateSurrogate[] QuestStates;
    public QuestStateSurrogate ActiveQuestState;

    public DecorationObjectSurrogate()
    {
    }

    public void SetSerializedData(IDecorationObject input)
    {
        ID = input.ID;
        QuestStates = new QuestStateSurrogate[input.QuestStates.Count];

        // Runs before the loop, which compares each state against input.ActiveQuestState.
        input.SetDefaultActiveQuestState();

        for (int i = 0; i < input.QuestStates.Count(); i++)
        {
            var qs = input.QuestStates[i];
            var qss = new QuestStateSurrogate(qs.Group, qs.QuestId, qs.GroupSortingOrder);

            // The active state is matched on QuestId and Group together, not by reference. If
            // nothing matches, ActiveQuestState keeps its previous value, which is null on a fresh
            // surrogate.
            if (qs.QuestId == input.ActiveQuestState.QuestId && qs.Group == input.ActiveQuestState.Group)
            {
                this.ActiveQuestState = qss;
            }

            QuestStates[i] = qss;
        }
    }

    public void GetSerializedData(IDecorationObject obj)
    {
        obj.ForceSetId(this.ID);
        for (var i = 0; i < QuestStates.Length; i++)
        {
            var qs = QuestStates[i];

            var qss = new QuestState(qs.Group, qs.QuestId, qs.GroupSortingOrder);
            // States are appended to obj.QuestStates, so any entries already in obj stay in place.
            obj.QuestStates.Add(qss);

            // With no stored active state, SetDefaultActiveQuestState is called once for each
            // restored state, not just once.
            if (ActiveQuestState == null)
            {
                obj.SetDefaultActiveQuestState();
            }
            else if (qs.QuestId == ActiveQuestState.QuestId && qs.Group == ActiveQuestState.Group)
            {
                obj.SetActiveQuestState(qss);
            }
        }
    }

    [Serializable]
    public class QuestStateSurrogate
    {
        public string Group;
        public string QuestId;
        public int GroupSortingOrder;

        public QuestStateSurrogate()
        {
        }

        public QuestStateSurrogate(string group, string questId, int groupSortingOrder)
        {
            Group = group;
            QuestId = questId;
            GroupSortingOrder = groupSortingOrder;
        }
    }
}
