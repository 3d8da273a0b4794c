/*
 * A scene decoration slot that shows different decoration variants depending on which quest state
 * is active. Each QuestState pairs a quest asset with one of its decoration groups.
 * SetActiveQuestState chooses the state, and SetSelectedIndex then resolves a DecorationModel from
 * that state's group and copies its sprite, pose, collider points and looping particles onto this
 * object's child renderer. When no state has been chosen, the first entry of questStates is used,
 * so that list needs at least one entry. PlayParticles spawns the model's one-shot effect from a
 * pool and despawns it after a fixed delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using Vellaro.Extension;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Fentaza.Dreamscapes.Environment
{
    public class DecorationObject : MonoBehaviour
    {
        public Transform LoopingParticlesContainer
        {
            get
            {
                // The direct children are searched by name on every read. When none is found, a
                // new container is created and parented without keeping its world position.
                loopingParticlesContainer = transform.Find("LoopingParticlesContainer");
                if (loopingParticlesContainer == null)
                {
                    loopingParticlesContainer = new GameObject("LoopingParticlesContainer").transform;
                    loopingParticlesContainer.SetParent(transform, false);
                }

                return loopingParticlesContainer;
            }
        }
        
        public DecorationModel Model { get; private set; }
        
        [Serializable]
        public class QuestState
        {
            [Expandable(false)] public QuestModel QuestModel;
            
            /// <summary>
            /// Must equal a Key in the quest's DecorationModelsGroup, otherwise GetDecorationModel
            /// throws.
            /// </summary>
            [Restrict("ValidGroups"), Inspect("ShowGroup")] public string Group;

            public DecorationModel GetDecorationModel(int index)
            {
                // The index goes straight into the group's model list, so a value outside that
                // list throws.
                return QuestModel.GetDecorationModel(Group, index);
            }

            private bool ShowGroup()
            {
                return QuestModel != null;
            }

            /// <summary>
            /// Returns null when no quest asset is set. Otherwise it returns the keys of all
            /// decoration groups in list order.
            /// </summary>
            private System.Collections.IList ValidGroups()
            {
                if (QuestModel == null)
                {
                    return null;
                }

                var groupNames = new List<string>();
                for (int i = 0; i < QuestModel.DecorationModelsGroup.Count; i++)
                {
                    groupNames.Add(QuestModel.DecorationModelsGroup[i].Key);
                }

                return groupNames;
            }
        }

        /// <summary>
        /// Injected by Zenject and used by UpdateCollider to look up collider points.
        /// </summary>
        [Inject] private DecorationsManager.DataSettings decorationsManagerSettings;

        [SerializeField] private List<QuestState> questStates;
        [ReadOnly, SerializeField] private QuestState activeQuestState;
        
        [Descriptor(Name = "Spawn Point"), SerializeField]
        private Transform spawnPointTransform;
        
        /// <summary>
        /// A private field without SerializeField, so it resets to 0 on load. DecorationsManager
        /// restores it from player data through SetSelectedIndex.
        /// </summary>
        [ReadOnly]
        private int selectedIndex = 0;

        public Transform SpawnPointTransform
        {
            get
            {
                // Falls back to a direct child named SpawnPoint. If neither exists it stays null,
                // and PlayParticles then spawns at this object's own position.
                if (spawnPointTransform == null)
                {
                    spawnPointTransform = transform.Find("SpawnPoint");
                }
                return spawnPointTransform;
            }
        }

        public int SelectedIndex { get { return selectedIndex; } }
        public List<QuestState> QuestStates { get { return questStates; } }

        public QuestState ActiveQuestState
        {
            get
            {
                // On the first read with no state chosen, questStates[0] becomes the active state.
                if (activeQuestState == null)
                {
                    SetDefaultActiveQuestState();
                }
                return activeQuestState;
            }
        }
        public SpriteRenderer SpriteRenderer
        {
            get
            {
                if (spriteRenderer == null)
                {
                    spriteRenderer = GetComponentInChildren<SpriteRenderer>();
                }
                return spriteRenderer;
            }
        }

        private Transform loopingParticlesContainer;
        private SpriteRenderer spriteRenderer;

        public void SetActiveQuestState(string id)
        {
            var state = GetQuestStateById(id);
            // Falls back to the first quest state when the lookup yields null.
            activeQuestState = state ?? QuestStates[0];
        }

        public void SetActiveQuestState(QuestState questState)
        {
            activeQuestState = questState;
        }

        public void SetDefaultActiveQuestState()
        {
            activeQuestState = QuestStates[0];
        }

        public QuestState GetQuestStateById(string id)
        {
            // Matches on the quest asset's QuestId. An unknown id throws, and when ids repeat the
            // first matching state wins.
            if (questStates.Exists(q => q.QuestModel.QuestId == id) == false)
            {
                throw new System.Exception("Can't find quest states with id: " + id);
            }
            return questStates.Find(q => q.QuestModel.QuestId == id);
        }
        
        public void SetSelectedIndex(int index)
        {
            selectedIndex = index;

            // Resolved from the active state's group. If no state has been chosen yet, this first
            // selects questStates[0].
            Model = ActiveQuestState.GetDecorationModel(index);
            // An "EMPTY" model clears the sprite and collapses the collider. The steps below still
            // run whenever the model has a prefab.
            if (Model.Category == "EMPTY")
            {
                SetToEmpty();
            }

            // Without a prefab nothing is copied, so the previous sprite, collider and particles
            // stay as they were.
            if (Model.DecorationObject == null)
            {
                Debug.LogWarning("Decoration model " + Model.FileName + " has no GameObject assigned");
                return;
            }

            UpdateView();
            UpdateCollider();
            UpdateParticles();
        }

        public void ActivateFx(bool isOn)
        {
            // The shiny reflect effect is added on first use and reused afterwards, so later calls
            // only toggle enabled.
            var fx = SpriteRenderer.GetOrAddComponent<_2dxFX_Shiny_Reflect>();
            fx.AnimationSpeedReduction = 1.5f;
            fx.Intensity = 0.5f;
            fx.enabled = isOn;
        }
        
        public void PlayParticles(DynamicPoolManager particlesPoolManager)
        {
            if (Model == null)
            {
                return;
            }

            if (Model.OneShotParticles == null)
            {
                return;
            }

            Vector3 spawnPos;
            if (SpawnPointTransform == null)
            {
                spawnPos = transform.position;
            }
            else
            {
                // The spawn point's local position is mapped through this object's transform.
                // Example: with this object at (10,0,0), no rotation and unit scale, a local
                // (0,1,0) spawns at (10,1,0).
                spawnPos = transform.TransformPoint(SpawnPointTransform.localPosition);
            }

            var obj = particlesPoolManager.SpawnObject(Model.OneShotParticles.gameObject, spawnPos);
            var Particle = obj.GetComponentInChildren<ParticleSystem>();

            // The pooled effect is returned after a fixed 2 seconds, whatever the length of its
            // particle system.
            float duration = 2;

            var obj2 = obj.GetComponent<DynamicPoolObject>();

            // The coroutine runs on this MonoBehaviour, so deactivating or destroying this object
            // stops it before DespawnObject is reached.
            StartCoroutine(CoDestroyParticles(particlesPoolManager, obj2, duration));
        }

        IEnumerator CoDestroyParticles(DynamicPoolManager particlesPoolManager, DynamicPoolObject obj, float duration)
        {

            yield return new WaitForSeconds(duration);

            particlesPoolManager.DespawnObject(obj);

        }

        private void SetToEmpty()
        {
            SpriteRenderer.sprite = null;
            var polygonCollider = GetComponentInChildren<PolygonCollider2D>();
            if (polygonCollider != null)
            {
                // A single zero point leaves the collider with no area.
                polygonCollider.points = new[] { Vector2.zero };
            }
        }

        private void UpdateView()
        {
            // Copies the sprite and the local position and rotation from the first SpriteRenderer
            // in the model's prefab. The prefab is expected to contain one.
            var spriteRenderer = Model.DecorationObject.GetComponentInChildren<SpriteRenderer>();
            SpriteRenderer.sprite = spriteRenderer.sprite;
            SpriteRenderer.transform.localPosition = spriteRenderer.transform.localPosition;
            SpriteRenderer.transform.localRotation = spriteRenderer.transform.localRotation;
        }

        private void UpdateCollider()
        {
            // Only a renderer that already carries a PolygonCollider2D gets its shape replaced; no
            // collider is added here.
            if (SpriteRenderer.gameObject.HasComponent<PolygonCollider2D>() == false)
            {
                return;
            }

            // Points are looked up by the model's FileName, so FileName must match a key in the
            // collider database.
            var collider = decorationsManagerSettings.DecorationColliderDatabase.GetColliderPoints(Model.FileName);
            if (collider == null)
            {
                Debug.LogError("Target Collider with id: " + Model.FileName + " is null");
                return;
            }

            var spriteCollider = SpriteRenderer.GetComponent<PolygonCollider2D>();
            spriteCollider.points = collider;
            // The offset is reset so the stored points apply unshifted in the collider's local
            // space.
            spriteCollider.offset = Vector2.zero;
        }

        private void UpdateParticles()
        {
            if (Model.HasLoopingParticles() == false)
            {
                // Uses the container remembered from an earlier getter call, so the old looping
                // effect is removed when the new model has none.
                if (loopingParticlesContainer != null)
                {
                    Destroy(loopingParticlesContainer.gameObject);
                }

                return;
            }

            if (Model.LoopingParticles == null)
            {
                Debug.LogWarningFormat("DecorationModel {0} is marked with 'HasLoopingParticles' but has no 'LoopingParticles' assigned!", Model.name);
                return;
            }

            // The previous looping effect is cleared before the new one is instanced, so switching
            // variants does not stack effects.
            if (LoopingParticlesContainer.childCount > 0)
            {
                LoopingParticlesContainer.DestroyChildren();
            }

            var particlesObj = Instantiate(Model.LoopingParticles);
            // Assigning parent keeps the world pose. Scale and position are then overwritten with
            // local values, placing the effect at the model's offset inside the container.
            particlesObj.transform.parent = LoopingParticlesContainer;
            particlesObj.transform.localScale = Vector3.one;
            particlesObj.transform.localPosition = Model.LoopingParticlesLocalPosition;
        }
    }
}
