/*
 * Slate clip that, on entering, may swap the track's Spine skeleton data and skin, then announces
 * a conversation with the Animator two levels above the actor. It then moves the actor onto the
 * Cutscene layer and canvas sorting layer at the chosen order, and asks its track to play the
 * chosen animation. The parent track must be a SpineUIAnimationTrack for the cast in track to
 * succeed. Exiting does nothing, so these changes stay in place.
 */
namespace Slate.ActionClips{
	using Spine.Unity;
	using SRF;
	using UnityEngine;
	using Vellaro.Extension;
	using UnityEngine.Serialization;

	[Name("Spine UI Animation Clip"),Category("SOLLERIO")]
	[Description("Spine UI Animation Clip can play a specific skeleton graphics animation.")]
	[Attachable(typeof(SpineUIAnimationTrack))]
	public class PlaySpineUIAnimationClip : ActorActionClip<SkeletonGraphic>
	{
		public override string info{
			get{
				return !string.IsNullOrEmpty(animationName) ? animationName : "NONE";
			}
		}
		
		public override bool isValid{
			get{
				return actor != null && !string.IsNullOrEmpty(animationName);
			}
		}

		[SerializeField]
		public SkeletonDataAsset _skeletonDataAssetToChange;
		
		[SerializeField]
		[SpineSkin]
		public string skinName;
		
		[Header("Animation")]
		[SpineAnimation]
		public string animationName;
		
		[SerializeField]
		private int sortingIndex;

		private Animator targetAnimator;

		[SerializeField]
		private bool isLoop;

		private SpineUIAnimationTrack track{ get {return (SpineUIAnimationTrack)parent;} }

		private Canvas _canvas;

		protected override void OnEnter()
		{
			// The actor must have a grandparent; if that grandparent has no Animator, null is
			// passed to the conversation signal.
			targetAnimator = actor.transform.parent.parent.GetComponent<Animator>();
			if(_skeletonDataAssetToChange != null){
				track.ChangeSkin(_skeletonDataAssetToChange, skinName);
			}
			ConversationCharacterSignal.StartConversation(true, targetAnimator);
			ChangeOrder(sortingIndex);
			track.UpdateClip(this, isLoop);
		}

		public void ChangeOrder(int orderIndex)
		{
			// The Canvas is fetched or added once and reused on later entries.
			if(_canvas == null)
				_canvas = actor.GetOrAddComponent<Canvas>();

			actor.gameObject.SetLayerRecursive(LayerMask.NameToLayer("Cutscene"));
			_canvas.overrideSorting = true;
			_canvas.sortingLayerName = "Cutscene";
			_canvas.sortingOrder = orderIndex;
		}

		protected override void OnExit()
		{
		}
	}
}
