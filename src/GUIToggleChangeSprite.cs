/*
 * Swaps an Image between two sprites as a Toggle changes, listening only while enabled; toggle and
 * image default to components on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIToggleChangeSprite : MonoBehaviour
{
	public Toggle toggle;
	public Image image;
	public Sprite spriteOn;
	public Sprite spriteOff;

	void Awake()
	{
		if (toggle == null)
		{
			toggle = GetComponent<Toggle>();
		}

		if (image == null)
		{
			image = GetComponent<Image>();
		}
	}

	void OnEnable()
	{
		// With either one missing no listener is added, and the sprite never changes.
		if (toggle != null && image != null)
		{
			toggle.onValueChanged.AddListener(ChangeSprite);
		}
	}

	void OnDisable()
	{
		if (toggle != null && image != null)
		{
			toggle.onValueChanged.RemoveListener(ChangeSprite);
		}
	}

	private void ChangeSprite(bool isOn)
	{
		if (isOn)
		{
			image.sprite = spriteOn;
		}
		else
		{
			image.sprite = spriteOff;
		}
	}
}
