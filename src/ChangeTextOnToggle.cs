/*
 * Shows textOn or textOff in a label to match its Toggle. The label is set on every enable and,
 * once Start adds the listener, on each change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ChangeTextOnToggle : MonoBehaviour {

	private Toggle _toggle;
	public Text toggleText;
	
	public string textOn = "ON";
	public string textOff = "OFF";

	void Awake() {
		_toggle = GetComponent<Toggle>();
	}

	void OnEnable() {
		OnToggle(_toggle.isOn);
	}

	void Start() {
		_toggle.onValueChanged.AddListener(OnToggle);
	}

	void Update() {
		
	}

	public void OnToggle(bool isOn) {
		if(toggleText != null) {
			if(isOn) {
				toggleText.text = textOn;
			}
			else {
				toggleText.text = textOff;
			}
		}
	}
}
