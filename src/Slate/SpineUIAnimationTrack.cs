/*
 * Slate track that finds a SkeletonGraphic on the actor or its children and lets
 * PlaySpineUIAnimationClip drive it. Clips call UpdateClip to set an animation on Spine track 1,
 * and ChangeSkin to swap the skeleton data and skin. Initialization fails with an error log when
 * no SkeletonGraphic is found, while entering just skips setup. The component is looked up again
 * on enter, so clips always work with the current one. The file also declares an empty
 * SpineSkinAttribute.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Spine;
using Slate.ActionClips;
using Spine.Unity.Modules;
using Spine.Unity.AttachmentTools;

namespace Slate
{
	[UniqueElement]
	[Category("SOLLERIO")]
	[Description("The Spine UI Animation Track works with the Spine's 'SkeletonGraphic' Components.")]
	[Icon("SpineIcon")]
	[Attachable(typeof(ActorGroup))]
	public class SpineUIAnimationTrack : CutsceneTrack {

		public override string info{
			get {return "Base Clip: " + (string.IsNullOrEmpty(baseAnimationName) ? "NONE" : baseAnimationName);}
		}

		[Header("Animation")]
		[SpineAnimation]
		public string baseAnimationName;

		[NonSerialized] private SkeletonGraphic spineComponent;
		[NonSerialized] private Skeleton skeleton;
		[NonSerialized] private Spine.Animation baseAnimation;

		protected override bool OnInitialize(){
			
			spineComponent = actor.GetComponent<SkeletonGraphic>();
			if(spineComponent == null){
				spineComponent = actor.GetComponentInChildren<SkeletonGraphic>();
			}
			if (spineComponent == null){
				Debug.LogError("The Spine Animation Track requires the actor to have a 'SkeletonRenderer' derived Component attached", actor);
				return false;
			}
			return true;
		}

		protected override void OnEnter()
		{
			spineComponent = actor.GetComponent<SkeletonGraphic>();
			if(spineComponent == null){
				spineComponent = actor.GetComponentInChildren<SkeletonGraphic>();
			}
			if (spineComponent == null){
				return;
			}
			// Passing false builds the skeleton only if it is not already built, so existing
			// animation state is kept.
			spineComponent.Initialize(false);
		}

		protected override void OnUpdate(float time, float previousTime){
			if (spineComponent == null){
				return;
			}
		}

		public void UpdateClip(PlaySpineUIAnimationClip clip, bool isLoop)
		{
			if(spineComponent != null && spineComponent != null)
				spineComponent.AnimationState.SetAnimation(1, clip.animationName, isLoop);
		}

		public void ChangeSkin(SkeletonDataAsset skeletonData, string skinName)
		{
			// Assumes a SkeletonGraphic was found; spineComponent is used here without a null
			// check.
			spineComponent.skeletonDataAsset = skeletonData;
			spineComponent.initialSkinName = skinName;
			// Rebuilding with overwrite makes the new data asset take effect before the skin is
			// set on the fresh skeleton.
			spineComponent.Initialize(true);
			spineComponent.Skeleton.SetSkin(skinName);
		}
	}

	public class SpineSkinAttribute : PropertyAttribute
	{
	}
}
