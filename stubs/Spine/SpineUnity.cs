// Stand-in for spine-unity 3.x (Spine.Unity): SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation and SkeletonGraphic; their animation state advances each Update.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public interface ISkeletonComponent
    {
    }

    public interface IAnimationStateComponent
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : PropertyAttribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }

    /// <summary>The exported skeleton JSON; without one (missing art) the data is blank: any animation asked for exists and lasts 1 s.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        [NonSerialized] SkeletonData skeletonData;
        [NonSerialized] AnimationStateData stateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            // Without JSON text this builds blank data and never returns null; spine-unity logs an
            // error (unless quiet) and returns null when no JSON is set.
            if (skeletonData == null)
                skeletonData = skeletonJSON != null && !string.IsNullOrEmpty(skeletonJSON.text)
                    ? SkeletonData.ReadJson(skeletonJSON.text, name)
                    : new SkeletonData { Name = name };
            return skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            return stateData ?? (stateData = new AnimationStateData(GetSkeletonData(false)));
        }


        internal static AnimationStateData StateData(SkeletonDataAsset asset, string owner)
        {
            // A missing asset gives blank state data named for the owner instead of null.
            return asset != null ? asset.GetAnimationStateData() : new AnimationStateData(new SkeletonData { Name = owner });
        }
    }

    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;


        public virtual void Awake() { Initialize(false); }

        /// <summary>Builds the skeleton from the data asset (a blank one when none is set), with the initial skin.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            // With no data asset a blank skeleton is still built and valid becomes true, whereas
            // spine-unity's SkeletonRenderer stays invalid when no asset is set.
            skeleton = Spine.Unity.SkeletonGraphic.NewSkeleton(skeletonDataAsset, name, initialSkinName);
            skeleton.FlipX = initialFlipX;
            skeleton.FlipY = initialFlipY;
            valid = true;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, IAnimationStateComponent
    {
        [NonSerialized] public AnimationState state;
        public bool loop;
        public float timeScale = 1f;
        [SerializeField, SpineAnimation] string _animationName;

        public AnimationState AnimationState { get { Initialize(false); return state; } }

        /// <summary>The animation on track 0; setting it plays it there (with loop), or clears the track.</summary>
        public string AnimationName
        {
            get
            {
                var entry = AnimationState.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (_animationName == value) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0);
                else AnimationState.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            state = new AnimationState(SkeletonDataAsset.StateData(skeletonDataAsset, name));
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Update() { Update(Time.deltaTime); }

        public void Update(float deltaTime)
        {
            if (!valid) return;
            state.Update(deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }

    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public bool initialFlipX, initialFlipY;
        [SpineAnimation] public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        [NonSerialized] Skeleton skeleton;
        [NonSerialized] AnimationState state;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return state; } }
        public bool IsValid { get { return skeleton != null; } }

        void Awake() { Initialize(false); }

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            skeleton = NewSkeleton(skeletonDataAsset, name, initialSkinName);
            skeleton.FlipX = initialFlipX;
            skeleton.FlipY = initialFlipY;
            state = new AnimationState(SkeletonDataAsset.StateData(skeletonDataAsset, name));
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            if (freeze || !IsValid) return;
            state.Update(Time.deltaTime * timeScale);
            state.Apply(skeleton);
        }

        internal static Skeleton NewSkeleton(SkeletonDataAsset asset, string owner, string skinName)
        {
            var skeleton = new Skeleton(asset != null ? asset.GetSkeletonData(false) : new SkeletonData { Name = owner });
            if (!string.IsNullOrEmpty(skinName) && skinName != "default") skeleton.SetSkin(skinName);
            return skeleton;
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Placeholder: the game only imports this namespace.</summary>
    internal static class ModulesNamespace { }
}

namespace Spine.Unity.AttachmentTools
{
    /// <summary>Placeholder: the game only imports this namespace.</summary>
    internal static class AttachmentToolsNamespace { }
}
