/*
 * Slate clip that broadcasts its targetId as the talk-balloon target when entered, so the matching
 * isometric object reports its transform.
 */
using UnityEngine;
using Slate;
using Fentaza.Dreamscapes.Cinematics.Manager;

namespace Slate.ActionClips
{
	[Name("SOLLERIO Talkballoon Clip")]
	[Category("SOLLERIO")]
	[Attachable(typeof(ActorActionTrack), typeof(DirectorActionTrack))]
	public class TalkballoonClip : ActionClip
	{
		[SerializeField]private string targetId;

		protected override void OnEnter()
		{
			TalkballoonEvent.Fire_OnTargetSet(targetId);
			base.OnEnter();
		}

	}
}
