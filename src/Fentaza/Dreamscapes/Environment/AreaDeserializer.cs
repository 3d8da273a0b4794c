/*
 * Builds an "Area" GameObject hierarchy from a MapContainer, which can first be parsed from a
 * JsonUtility string. Each structure becomes a child GameObject with its transform restored.
 * Entries carrying a decoration with a non-empty ID become DecorationObjectRuntime objects, and
 * their sprites are left for a DecorationCullingEventProcessor to build. All other entries get a
 * SpriteContainer child right away. Quest states are then applied: every decoration defaults to
 * its first state, finished quests switch the matching decorations, and their selected indices
 * come from the player decoration mutator without touching the view. Culling processors build up
 * across calls and are released together by Dispose.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes.Quest;
using UnityEngine;
using Zenject;
using System.Linq;

namespace Fentaza.Dreamscapes.Environment
{
    public class AreaDeserializer : IDisposable
    {
        /// <summary>
        /// Zenject fills these fields, so injection must happen before MakeArea. That method reads
        /// questSystem, both gateways and the mutator.
        /// </summary>
        [Inject] private PlayerDecorationData playersaves;
        [Inject] private global::Dreamscapes.Quest.QuestSystem questSystem;
        [Inject] private IQuestDataProvider questGateway;
        [Inject] private IDecorationGateway decorationGateway;
        [Inject] private PlayerDecorationDataMutator playerDecorationDataMutator;
        /// <summary>
        /// Gains one processor per built area, so Dispose can release every culling group created
        /// by this instance.
        /// </summary>
        private List<DecorationCullingEventProcessor> cullingGroupList = new List<DecorationCullingEventProcessor>();

        public GameObject DeserializeArea(string areaString)
        {
            var formatter = new JsonUtilitySerialization();
            var container = formatter.Deserialize<MapContainer>(areaString);

            var areaObject = MakeArea(container);

            return areaObject;
        }


        public GameObject MakeArea(MapContainer container)
        {
            var areaObject = new GameObject("Area");
            var area = areaObject.AddComponent<Area>();

            area.PlayerSpawnPoint = container.IsoSpawnPoint;
            area.CameraFocusPoint = container.CameraFocusPoint;
            // The capacity is an upper bound, because only entries with a decoration are added to
            // this list.
            area.decorationObjectList.Capacity = container.goStructs.Length;

            // When npcData is absent, NpcDatas keeps whatever value the Area component starts
            // with.
            if (container.npcData != null)
            {
                area.NpcDatas = container.npcData.ToList();
            }

            // Reserving room for one child per structure spares the hierarchy from growing while
            // children are parented below.
            areaObject.transform.hierarchyCapacity = container.goStructs.Length;

            var transformFormatter = new UnityTransformProcessor();
            var spriteFormatter = new SpriteSerializationProcessor(decorationGateway);
            var decorationFormatter = new DecorationObjectProcessor(questGateway);
            var parentTransform = areaObject.transform;

            // These two lists stay index-aligned with area.decorationObjectList, because each
            // decoration entry adds one item to all three. A culling event's sphere index
            // therefore picks the same structure in each list.
            var childTransformDataList = new List<UnityTransformSurrogate>();
            var spriteDataList = new List<UnitySpriteRendererSurrogate>();
            var activeDecorations = new List<bool>();

            for (var i = 0; i < container.goStructs.Length; i++)
            {
                var struc = container.goStructs[i];
                var gameObject = new GameObject(struc.Name);
                var transform = gameObject.transform;
                transform.SetParent(parentTransform);

                var newTransform = transform;
                transformFormatter.ConvertFromSurrogateObject(struc.transform, newTransform);

                // The sprite and child transform are not built here. They are kept for the culling
                // processor, which creates them when the decoration first becomes visible.
                if (struc.decorationObject != null && struc.decorationObject.ID != string.Empty)
                {
                    DecorationObjectRuntime decoration = new DecorationObjectRuntime(gameObject);

                    decorationFormatter.ConvertFromSurrogateObject(struc.decorationObject, decoration);
                    area.decorationObjectList.Add(decoration);

                    childTransformDataList.Add(struc.childTransform);
                    spriteDataList.Add(struc.sprite);
                }

                else
                {
                    // The renderer's sort order is set at once, but its sprite may arrive later
                    // through the gateway's asynchronous callback.
                    var spriteObject = new GameObject("SpriteContainer");
                    var spriteTransform = spriteObject.transform;
                    spriteTransform.SetParent(newTransform);

                    var spriteRenderer = spriteObject.AddComponent<SpriteRenderer>();

                    spriteFormatter.ConvertFromSurrogateObject(struc.sprite, spriteRenderer);
                    transformFormatter.ConvertFromSurrogateObject(struc.childTransform, spriteTransform);
                }
            }

            // The processor receives the same list instance as the area and reads decoration
            // positions in its constructor, so every transform must already be set by the loop
            // above.
            var cullingGroup = new DecorationCullingEventProcessor(area, area.decorationObjectList, childTransformDataList,
                spriteDataList, spriteFormatter);
            cullingGroupList.Add(cullingGroup);

            var models = questSystem.GetFinishedQuestIds();
            var tempDecorationObjects = new List<DecorationObjectRuntime>();

            // The lookup is built only after the loop, so it covers every decoration in the area.
            var decorGroup = ConvertDecorationObjectsListToLookup(area);

            SetDecorationObjectActiveQuestState(area, models, tempDecorationObjects, decorGroup);

            return areaObject;
        }

        /// <summary>
        /// Runs three passes. First, every decoration gets its first quest state. Next, each
        /// finished quest id switches the decorations holding a state for it. Last, each switched
        /// decoration receives its stored index. Example: states [A, B] with finished quests ["B"]
        /// end with state B and the mutator's index for B. A decoration matched by two finished
        /// quests keeps the later one and is added to tempDecorationObjects twice.
        /// </summary>
        private void SetDecorationObjectActiveQuestState(Area area, ObscuredStringReactiveCollection finishedQuests, List<DecorationObjectRuntime> tempDecorationObjects,
            ILookup<string, QuestStateToDecorationObjectGrouping> decorGroup)
        {
            var superCount = area.decorationObjectList.Count;

            for (int i = 0; i < superCount; i++)
            {
                // SetDefaultActiveQuestState reads QuestStates[0], so each decoration needs at
                // least one quest state here.
                area.decorationObjectList[i].SetDefaultActiveQuestState();
            }

            superCount = finishedQuests.Count;

            for (int i = 0; i < superCount; i++)
            {
                string questId = finishedQuests[i];
                // An ILookup returns an empty sequence for an unknown key, so a finished quest
                // with no decoration is simply skipped.
                var group = decorGroup[questId];

                foreach (var item in @group)
                {
                    item.obj.SetActiveQuestState(questId);

                    tempDecorationObjects.Add(item.obj);
                }
            }

            superCount = tempDecorationObjects.Count;

            for (int i = 0; i < superCount; i++)
            {
                var item = tempDecorationObjects[i];
                // SetSelectedIndexWithoutView also sets IsSetWithoutView. The culling processor
                // then builds this decoration's sprite through OnVisibleByCamera instead of from
                // the stored sprite surrogate.
                var index = playerDecorationDataMutator.GetDecorationIndex(item.ActiveQuestState.QuestId);

                item.SetSelectedIndexWithoutView(index);
            }
        }

        private ILookup<string, QuestStateToDecorationObjectGrouping> ConvertDecorationObjectsListToLookup(Area area)
        {
            // Flattens each decoration's quest states into (state, decoration) pairs keyed by
            // QuestId, so one decoration appears under every quest id it has a state for.
            var source = area.decorationObjectList
                .SelectMany(
                    x => x.QuestStates,
                    (x, y) => new QuestStateToDecorationObjectGrouping(y, x))
                .ToLookup(x => x.state.QuestId);
            return source;
        }

        public void Dispose()
        {
            // After the list is cleared, a second Dispose call finds nothing to release.
            foreach (var cullingGroup in cullingGroupList)
            {
                cullingGroup.Dispose();
            }

            cullingGroupList.Clear();
        }

        /// <summary>
        /// Pairs a quest state with the decoration that owns it, so the lookup can reach the
        /// decoration from a quest id.
        /// </summary>
        private class QuestStateToDecorationObjectGrouping
        {
            public QuestStateToDecorationObjectGrouping(QuestState state, DecorationObjectRuntime obj)
            {
                this.state = state;
                this.obj = obj;
            }

            public QuestState state { get; private set; }
            public DecorationObjectRuntime obj { get; private set; }
        }
    }
}
