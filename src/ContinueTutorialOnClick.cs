/*
 * Makes a Button, either assigned or found on the same object, call the injected tutorial
 * manager's ShowingTutorial on each click, and removes that listener on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject; 
using Fentaza.Dreamscapes.Tutorial;

public class ContinueTutorialOnClick : MonoBehaviour
{
	[Inject] GameplayTutorialManager _tutorialManager = null;

	public Button button;

	void Start ()
	{
		if (button == null)
		{
			button = GetComponent<Button>();
		}

		if (button != null)
		{
			button.onClick.AddListener(ShowTutorial);
		}
	}

	void OnDestroy() 
	{
		if (button != null)
		{
			button.onClick.RemoveListener(ShowTutorial);
		}
	}

	public void ShowTutorial()
	{
		_tutorialManager.ShowingTutorial();
	}
}
