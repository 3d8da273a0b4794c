using UnityEngine;

namespace Fentaza.Dreamscapes.Tutorial
{
	/// <summary>
	/// One tutorial step: its id (saved once done) and the extra graphic and mask shown over the
	/// screen with it, scaled to the canvas.
	/// </summary>
	public abstract class TutorialData : ScriptableObject
	{
		public string Id;
		public GameObject additionalGraphicPrefabScaled;
		public GameObject additionalMaskPrefabScaled;
	}
}
