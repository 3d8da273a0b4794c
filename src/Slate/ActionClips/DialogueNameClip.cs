/*
 * Slate clip that writes nameToShow into the assigned UI Text when entered. With no Text assigned
 * it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slate.ActionClips
{
	[Name("Dialogue Name")]
	[Category("SOLLERIO")]
	[Attachable(typeof(DialogueNameTrack))]
	public class DialogueNameClip : ActionClip
	{
		[SerializeField]
		private Text name;

		[SerializeField]
		private string nameToShow;

		protected override void OnEnter()
		{
			if (name != null) {
				name.text = nameToShow;
			}
			base.OnEnter();
		}
	}
}
