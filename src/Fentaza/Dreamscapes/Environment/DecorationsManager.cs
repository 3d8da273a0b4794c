/*
 * Restores the look of scene decorations from quest progress once the scene has registered its
 * decoration objects. Initialize starts a coroutine that waits for SetDecorationObjects. It then
 * resets every object to its default quest state, switches the objects tied to each finished quest
 * to that quest's state, and finally applies the variant index saved in player data. The class
 * also finds decorations by quest, decides whether a decorate quest can be redone, and localizes
 * decoration names, falling back to the raw id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes.Quest;
using I2.Loc;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class DecorationsManager : IInitializable, IDisposable
    {
        /// <summary>
        /// These are field-injected by Zenject, so they are not yet set inside the constructor.
        /// </summary>
        [Inject] private PlayerDataManager playerDataManager;
        [Inject] private PlayerDecorationDataMutator playerDecorationDataMutator;

        private readonly AsyncProcessor asyncProcessor;
        private readonly SceneSettings sceneSettings;
        private readonly DataSettings dataSettings;
        private readonly QuestSystem questSystem;

        /// <summary>
        /// Set only by SetDecorationObjects; CoInitialize polls it once per frame.
        /// </summary>
        private bool decorationsIsSet;


        public DecorationsManager(AsyncProcessor asyncProcessor, SceneSettings sceneSettings, DataSettings dataSettings, QuestSystem questSystem)
        {
            this.asyncProcessor = asyncProcessor;
            this.sceneSettings = sceneSettings;
            this.dataSettings = dataSettings;
            this.questSystem = questSystem;
        }
        
        public void Initialize()
        {
            // Runs on the async processor so that waiting for the scene list does not block other
            // initialization.
            asyncProcessor.StartCoroutine(CoInitialize());
        }

        public void Dispose()
        {
        }
        
        public void SetDecorationObjects(List<DecorationObject> decorationObjects)
        {
            sceneSettings.DecorationObjects = decorationObjects;
            decorationsIsSet = true;
        }
        
        public DecorationObject[] GetSceneObjectsByQuest(QuestModel questModel)
        {
            // An object matches when any of its quest states references this quest asset. ToArray
            // returns an empty array when nothing matches.
            var result = sceneSettings.DecorationObjects.Where(x => x.QuestStates.Any(y => y.QuestModel == questModel)).ToArray();
            if (result == null)
            {
                throw new System.Exception("Can't find DecorationObject with QuestModel: " + questModel);
            }
            return result;
        }
        
        public DecorationObject[] GetSceneObjectsByQuestId(string questId)
        {
            // Same as above, but matching on the quest id string instead of the asset reference.
            var result = sceneSettings.DecorationObjects.Where(x => x.QuestStates.Any(y => y.QuestModel.QuestId == questId)).ToArray();
            if (result == null)
            {
                throw new System.Exception("Can't find DecorationObject with QuestId: " + questId);
            }

            return result;
        }

        public QuestModel GetQuestModelById(string questId)
        {
            return dataSettings.QuestDatabase.GetQuestModel(questId);
        }
        
        public bool CanRedecorate(DecorationObject.QuestState questState)
        {
            // Only quests with the Decorate goal can be redone, and only after they appear among
            // the finished quests.
            if (questState.QuestModel.Goal != Quest.GoalType.Decorate)
            {
                return false;
            }

            var finishedQuest = questSystem.GetFinishedQuests().ToList();
            return finishedQuest.Contains(questState.QuestModel.QuestId);
        }

        IEnumerator CoInitialize()
        {
            // Yields one frame at a time until the scene registers its decorations.
            while (!decorationsIsSet)
            {
                yield return null;
            }
            
            var finishedQuests = questSystem.GetFinishedQuests();
            var tempDecorationObjects = new List<DecorationObject>();

            // Resetting first means objects untouched by any finished quest show their first quest
            // state.
            for (int i = 0; i < sceneSettings.DecorationObjects.Count; i++)
            {
                sceneSettings.DecorationObjects[i].SetDefaultActiveQuestState();
            }

            // Finished quests are applied in list order, so an object that belongs to several
            // finished quests ends on the last one and is added to the temp list once per quest.
            for (int i = 0; i < finishedQuests.Count; i++)
            {
                var finishedId = finishedQuests[i];
                var decorationObjects = GetSceneObjectsByQuestId(finishedQuests[i]); 
                
                foreach (var decorationObject in decorationObjects)
                {
                    decorationObject.SetActiveQuestState(finishedId);
                    tempDecorationObjects.Add(decorationObject);
                }
            }
            
            //Fix For Decoration order
            for (int i = 0; i < tempDecorationObjects.Count; i++)
            {
                // Indices are applied only after all finished quests are processed, so each object
                // uses the saved index of its final active quest.
                var tmpObj = tempDecorationObjects[i];
                int decorationIndex = playerDecorationDataMutator.GetDecorationIndex(tmpObj.ActiveQuestState.QuestModel.QuestId);
                tmpObj.SetSelectedIndex(decorationIndex);
            }
        }
        
        public string GetLocalizedDecorationName(string decorationId)
        {
            // Example: id "Bench_01" becomes key "DecorationNames/Bench_01". A missing or empty
            // translation returns the id unchanged.
            string localizationKey = LocalizationKeyDecorationNames + "/" + decorationId;
            string translatedDecorationName = LocalizationManager.GetTermTranslation(localizationKey);
            return string.IsNullOrEmpty(translatedDecorationName) ? decorationId : translatedDecorationName;
        }
        
        public const string LocalizationKeyDecorationNames = "DecorationNames";
        
        [Serializable]
        public class SceneSettings
        {
            /// <summary>
            /// Replaced as a whole by SetDecorationObjects.
            /// </summary>
            [ReadOnly] public List<DecorationObject> DecorationObjects;
        }

        [Serializable]
        public class DataSettings
        {
            [SerializeField] private QuestDatabase questDatabase;
            [SerializeField] private DecorationColliderDatabase decorationColliderDatabase;

            public QuestDatabase QuestDatabase { get { return questDatabase; } }
            /// <summary>
            /// The same DataSettings instance is injected into DecorationObject for its collider
            /// lookups.
            /// </summary>
            public DecorationColliderDatabase DecorationColliderDatabase { get { return decorationColliderDatabase; } }
        }
    }
}
