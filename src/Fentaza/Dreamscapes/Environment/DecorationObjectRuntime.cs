/*
 * Holds the runtime state of one placed decoration: its GameObject, its quest states, the active
 * one, and a selected decoration index within that state's group. SetSelectedIndex resolves a
 * DecorationModel through the active state, copies the model's sprite and sprite transform onto
 * this object, and rebuilds looping particles. SetSelectedIndexWithoutView only records the index,
 * and OnVisibleByCamera later performs the same view update once. The renderer, spawn point and
 * material are looked up lazily and cached, and ActivateFx drives a DOTween colour pulse on the
 * renderer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fentaza.Dreamscapes.Environment
{
    [Serializable]
    public class DecorationObjectRuntime : IDecorationObject
    {
        /// <summary>
        /// Stays null until a state is set or ActiveQuestState is first read.
        /// </summary>
        [SerializeField] private QuestState activeQuestState;
        [SerializeField] private Transform spawnPointTransform;
        [SerializeField] private Transform _transform;
        [SerializeField] private GameObject _gameObject;
        [SerializeField] internal string id;
        [SerializeField] private List<QuestState> questStates = new List<QuestState>(2);
        /// <summary>
        /// Guards against building the sprite twice. The culling processor or OnVisibleByCamera
        /// sets it once the sprite exists.
        /// </summary>
        private bool isSpriteInitialized;
        /// <summary>
        /// Index into the active quest state's group of decoration models, passed to
        /// GetDecorationModel.
        /// </summary>
        private int selectedIndex;

        private Transform loopingParticlesContainer;
        private SpriteRenderer spriteRenderer;
        private Tween colorTween;

        public DecorationObjectRuntime(GameObject gameObject, List<QuestState> questStates, string id)
        {
            this.gameObject = gameObject;
            transform = gameObject.transform;
            this.questStates = questStates;
            IsSetWithoutView = false;
            isSpriteInitialized = false;
            ID = id;
        }

        /// <summary>
        /// Leaves questStates as the default empty list and id unset. AreaDeserializer fills the
        /// rest through the decoration surrogate.
        /// </summary>
        public DecorationObjectRuntime(GameObject gameObject)
        {
            this.gameObject = gameObject;
            transform = gameObject.transform;
        }

        public bool IsSpriteInitialized
        {
            get { return isSpriteInitialized; }
            set { isSpriteInitialized = value; }
        }

        public Transform transform
        {
            get { return _transform; }
            private set { _transform = value; }
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
            private set { _gameObject = value; }
        }

        public bool IsSetWithoutView { get; private set; }

        public string ID
        {
            // Reading ID when id is null or empty generates a GUID and stores it, so the first
            // read changes state and later reads return the same value.
            get
            {
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                }

                return id;
            }
            private set { id = value; }
        }

        public Transform LoopingParticlesContainer
        {
            get
            {
                // The child is searched on every read. When it is missing, a new container is
                // parented with worldPositionStays false, so it sits at this object's origin.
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

        public Transform SpawnPointTransform
        {
            get
            {
                // The search repeats on each read until a "SpawnPoint" child is found, and the
                // getter returns null until then.
                if (spawnPointTransform == null)
                {
                    spawnPointTransform = transform.Find("SpawnPoint");
                }

                return spawnPointTransform;
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public List<QuestState> QuestStates
        {
            get { return questStates; }
            set { questStates = value; }
        }

        /// <summary>
        /// Replaces any id, including one the ID getter generated earlier.
        /// </summary>
        public void ForceSetId(string id)
        {
            ID = id;
        }

        #region public methods

        public QuestState ActiveQuestState
        {
            get
            {
                // On first read with no state set, this falls back to the first quest state, which
                // needs a non-empty QuestStates.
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
                    // The result is cached, so a renderer added under this object later is not
                    // picked up. GetComponentInChildren also skips inactive objects.
                    spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
                }

                return spriteRenderer;
            }
        }

        public void SetQuestStates(List<QuestState> states)
        {
            questStates = states;
        }

        public void SetActiveQuestState(string id)
        {
            // GetQuestStateById throws for an id with no matching state.
            var state = GetQuestStateById(id);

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
            // The list is scanned twice, once by Exists and once by Find. Find returns the first
            // match when ids repeat.
            if (!questStates.Exists(q => q.QuestId == id))
            {
                throw new Exception("Can't find quest states with id: " + id);
            }

            return questStates.Find(q => q.QuestId == id);
        }

        public void SetSelectedIndexWithoutView(int index)
        {
            // No model is resolved here. The view waits for OnVisibleByCamera to read this index.
            selectedIndex = index;

            IsSetWithoutView = true;
        }

        public void SetSelectedIndex(int index)
        {
            selectedIndex = index;
            // Steps run in order: resolve the model, clear the sprite for category "EMPTY", stop
            // when the model has no DecorationObject, otherwise rebuild the view and particles. An
            // EMPTY model that still has a DecorationObject gets its view rebuilt over the cleared
            // sprite.
            Model = ActiveQuestState.GetDecorationModel(selectedIndex);

            if (Model.Category == "EMPTY")
            {
                SetToEmpty();
            }

            if (Model.DecorationObject == null)
            {
                return;
            }

            UpdateView();
            UpdateParticles();
        }

        public void OnVisibleByCamera()
        {
            // Runs once. IsSpriteInitialized is set even when the model has no DecorationObject,
            // so no later call retries.
            if (!IsSpriteInitialized)
            {
                Model = ActiveQuestState.GetDecorationModel(selectedIndex);

                if (Model.DecorationObject != null)
                {
                    UpdateView();
                    UpdateParticles();
                }

                IsSpriteInitialized = true;
            }
        }

        public Material DecorationMaterial
        {
            get
            {
                if (decorationMaterial == null)
                {
                    // The material is loaded from Resources and cached. If the asset is missing
                    // the field stays null and the load repeats on the next read.
                    decorationMaterial = Resources.Load<Material>("SpriteDecorationMaterial");
                }

                return decorationMaterial;
            }
        }

        private Material decorationMaterial;

        private void ResetColor()
        {
            SpriteRenderer.color = new Color(1, 1, 1, 1);
        }

        /// <summary>
        /// Any running tween is killed when turning off. Turning on creates a new endless yoyo
        /// between white and grey (190/255, about 0.75), 0.65 seconds each way, after killing a
        /// tween that is already running.
        /// </summary>
        public void ActivateFx(bool isOn)
        {
            // Resetting first makes every new pulse start from white.
            ResetColor();

            if (isOn == false)
            {
                if (colorTween != null)
                {
                    // Kill(false) stops the tween without jumping to its end value, and the
                    // ResetColor that follows restores white.
                    colorTween.Kill(false);
                }

                ResetColor();
                return;
            }

            if (colorTween != null)
            {
                colorTween.Kill(false);
            }

            Color32 targetColor = new Color32(190, 190, 190, 255);

            colorTween = SpriteRenderer.DOColor(targetColor, .65f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear);

            colorTween.Play();
        }

        #endregion

        private void SetToEmpty()
        {
            SpriteRenderer.sprite = null;
        }

        private void UpdateView()
        {
            // Mirrors the model prefab's layout by copying the sprite and the local position,
            // rotation and scale of its first child SpriteRenderer.
            var modelSpriteRenderer = Model.DecorationObject.GetComponentInChildren<SpriteRenderer>();

            SpriteRenderer.sprite = modelSpriteRenderer.sprite;
            SpriteRenderer.transform.localPosition = modelSpriteRenderer.transform.localPosition;
            SpriteRenderer.transform.localRotation = modelSpriteRenderer.transform.localRotation;
            SpriteRenderer.transform.localScale = modelSpriteRenderer.transform.localScale;
        }

        private void UpdateParticles()
        {
            if (!Model.HasLoopingParticles())
            {
                // Removal relies on the cached field, which is filled only after the
                // LoopingParticlesContainer getter has run on this instance.
                if (loopingParticlesContainer != null)
                {
                    Object.Destroy(loopingParticlesContainer.gameObject);
                }

                return;
            }

            if (Model.LoopingParticles == null)
            {
                Debug.LogWarningFormat(
                    "DecorationModel {0} is marked with 'HasLoopingParticles' but has no 'LoopingParticles' assigned!",
                    Model.HasLoopingParticles());

                return;
            }

            // When the container already has children, DestroyChildren is called on it before the
            // new particle is instantiated under it.
            if (LoopingParticlesContainer.childCount > 0)
            {
                LoopingParticlesContainer.DestroyChildren(false);
            }

            var loopingParticle = Object.Instantiate(Model.LoopingParticles);
            // Setting parent keeps the world position. Overwriting localScale and localPosition
            // then places the particle at the model's offset with unit scale.
            loopingParticle.transform.parent = LoopingParticlesContainer;
            loopingParticle.transform.localScale = Vector3.one;
            loopingParticle.transform.localPosition = Model.LoopingParticlesLocalPosition;
        }
    }
}
