/*
 * Shows one of two objects to match a Toggle: on shows activeGameObject and hides
 * inActiveGameObject, off does the reverse; nothing changes until the first value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateObjectOnToggle : MonoBehaviour {

	public Toggle toggle;

	public GameObject activeGameObject;
	public GameObject inActiveGameObject;
	#region Unity Functions

	// Use this for initialization
	void Start () {
		// Falls back to a Toggle on this object; if none is found, no listener is added and the
		// objects never switch.
		if (toggle == null) {
			toggle = GetComponent<Toggle> ();
		}

		if (toggle != null) {
			// toggle handler
			toggle.onValueChanged.AddListener(OnToggleChanged);
		}
	}

	private void OnDestroy(){
		if (toggle != null) {
			// toggle handler
			toggle.onValueChanged.RemoveListener(OnToggleChanged);
		}
	}

	#endregion

	void OnToggleChanged(bool value)
	{
		activeGameObject.SetActive(value);
		inActiveGameObject.SetActive(!value);
	}
}
