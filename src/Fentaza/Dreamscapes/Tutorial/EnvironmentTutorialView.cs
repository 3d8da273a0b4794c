using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Tutorial
{
	/// <summary>
	/// The overlay of the environment tutorial: it shows the current step's extra graphic and mask,
	/// replacing those of the step before.
	/// </summary>
	public class EnvironmentTutorialView : MonoBehaviour
	{
		[Inject] DiContainer container;

		GameObject additionalGraphic;
		GameObject additionalMask;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetView(TutorialData tutorialData)
		{
			Replace(ref additionalGraphic, tutorialData.additionalGraphicPrefabScaled);
			Replace(ref additionalMask, tutorialData.additionalMaskPrefabScaled);
		}

		void Replace(ref GameObject current, GameObject prefab)
		{
			if (current != null)
			{
				Destroy(current);
			}

			// Instantiated through the container so the step's buttons get injected.
			current = prefab != null ? container.InstantiatePrefab(prefab, transform) : null;
		}
	}
}
