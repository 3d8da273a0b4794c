/*
 * Slate clip that hides every object under the actor that carries an IsometricIdentifier while the
 * clip is active, and shows them again on exit. The list is built at initialize and, with default
 * GetComponentsInChildren, holds only objects that were active then. The clip length defaults to 1
 * and is serialized.
 */
namespace Slate.ActionClips
{
	using UnityEngine;
	using UnityEngine.Serialization;

	[Name("Set Not Visible Actor"),Category("SOLLERIO")]
	[Attachable(typeof(ActorActionTrack))]
	public class SetIsometricActive : ActorActionClip
	{
		[SerializeField]
		[HideInInspector]
		IsometricIdentifier[] isometricIdentifiers;

		[SerializeField, HideInInspector]
		private float _length = 1f;

		public override float length { get {return _length; } set {_length = value; } }

		protected override bool OnInitialize() 
		{ 
			isometricIdentifiers = actor.GetComponentsInChildren<IsometricIdentifier>();

			return base.OnInitialize();
		}

		protected override void OnEnter()
		{
			foreach(var iso in isometricIdentifiers)
			{
				Debug.Log("======== Set active false");
				iso.gameObject.SetActive(false);
			}
		}

		protected override void OnExit()
		{
			foreach(var iso in isometricIdentifiers)
			{
				iso.gameObject.SetActive(true);
			}
		}
	}
}
