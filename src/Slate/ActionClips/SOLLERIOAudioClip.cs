/*
 * Slate clip that plays the sound named by audioName through AudioController each time the clip is
 * entered.
 */
using UnityEngine;

namespace Slate.ActionClips
{
	[Name("SOLLERIO Audio Clip")]
	[Category("SOLLERIO")]
	[Attachable(typeof(ActorActionTrack), typeof(DirectorActionTrack))]
	public class SOLLERIOAudioClip : ActionClip
	{
		[SOLLERIOAudioClipName]
		[SerializeField]
		public string audioName;

		protected override void OnEnter()
		{
			AudioController.Play(audioName);
		}
	}
}
