/*
 * Links a decoration to a quest by storing either a QuestModel reference or a quest id, and
 * resolves each lazily from the other. Database must be assigned, as DecorationObjectProcessor
 * does, before QuestModel is read with no model reference. Group picks which decoration-model
 * group of the quest model GetDecorationModel draws from. ShowGroup and ValidGroups feed the
 * inspector attributes on Group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Fentaza.Dreamscapes.Environment
{
    [Serializable]
    public class QuestState
    {
        /// <summary>
        /// FormerlySerializedAs keeps data that was saved under the old "QuestModel" field name.
        /// </summary>
        [Expandable(false), FormerlySerializedAs("QuestModel"), SerializeField]
        public QuestModel questModel;

        [SerializeField, ReadOnly]
        private string questId = string.Empty;

        private IBaseDatabase<QuestModel, QuestModelStructure> database;

        [Inspect("ShowGroup"), Restrict("ValidGroups")]
        public string Group;

        public int GroupSortingOrder;

        public QuestState()
        {
        }

        public QuestState(string group, string questId, int sortingOrder)
        {
            Group = group;
            QuestId = questId;
            GroupSortingOrder = sortingOrder;
        }

        #region public Methods

        public QuestModel QuestModel
        {
            get
            {
                if (questModel == null)
                {
                    // The model is resolved through Database only while the reference is null.
                    // With no Database assigned, this read throws NullReferenceException.
                    questModel = Database.GetItemById(questId);
                }

                return questModel;
            }
            set { questModel = value; }
        }

        public IBaseDatabase<QuestModel, QuestModelStructure> Database
        {
            get { return database; }
            set { database = value; }
        }

        public string QuestId
        {
            get
            {
                // An empty id is filled from the model and cached. When the model is also missing,
                // the state is logged and the dereference on the following line throws.
                if (string.IsNullOrEmpty(questId))
                {
                    if (this.QuestModel == null)
                    {
                        Debug.LogError(this);
                    }
                    questId = this.QuestModel.QuestId;
                }

                return questId;
            }
            set { questId = value; }
        }

        public event GenericEventHandler OnDataChanged;

        public DecorationModel GetDecorationModel(int index)
        {
            // Group and index are passed to the quest model, so the same index gives different
            // models in different groups.
            return this.QuestModel.GetDecorationModel(Group, index);
        }

        #endregion

        private bool ShowGroup()
        {
            return (QuestModel != null);
        }

        private IList ValidGroups()
        {
            // Returning null leaves the Restrict attribute without choices while no model is
            // linked.
            if (this.QuestModel == null)
            {
                return null;
            }

            List<string> result = new List<string>();

            // The valid choices are the Keys of the model's DecorationModelsGroup entries, in list
            // order.
            for (int i = 0; i < this.QuestModel.DecorationModelsGroup.Count; i++)
            {
                result.Add(this.QuestModel.DecorationModelsGroup[i].Key);
            }

            return result;
        }

        public void DataChanged()
        {
            Debug.Log("data changed");
        }
    }
}
