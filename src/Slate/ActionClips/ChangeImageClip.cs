/*
 * Slate clip that swaps the sprite of a UI Image when the clip is entered. It does nothing unless
 * both the image and the sprite are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slate.ActionClips
{
	[Name("Change Sprite")]
	[Category("SOLLERIO")]
	[Attachable(typeof(ActorActionTrack))]
	public class ChangeImageClip : ActionClip
	{
		[SerializeField]
		private Image _image;

		[SerializeField, Tooltip("Image to replace the sprite")]
		private Sprite _sprite;

		protected override void OnEnter()
		{
			if (_image != null && _sprite != null) {
				_image.sprite = _sprite;
			}
			base.OnEnter();
		}
	}
}
