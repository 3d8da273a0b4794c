/*
 * Sets the sibling Image's sprite from a list by variant index, either wrapping or clamping
 * indexes past the end.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageVariantSetter : MonoBehaviour
{
	private Image image;

	public Sprite[] spritesVariant;
	public VariantOverlapMode overlapMode;
	public enum VariantOverlapMode
	{
		LOOP,
		CLAMP_MAX
	}

	void Awake()
	{
		if(image == null)
		{
			image = GetComponent<Image>();
		}
	}

	public void SetVariant(int variant)
	{
		if(image == null)
		{
			image = GetComponent<Image>();
		}

		// An empty array does nothing. With 3 sprites, variant 7 becomes 1 under LOOP and 2 under
		// CLAMP_MAX. Variant -1 becomes 0 under both, because C# % keeps the sign and the clamp
		// raises it to 0. A null entry leaves the current sprite unchanged.
		if(spritesVariant.Length >0 )
		{
			if(overlapMode == VariantOverlapMode.LOOP)
			{
				variant = variant % spritesVariant.Length;
			}

			variant = Mathf.Clamp(variant,0,spritesVariant.Length-1);
			if(spritesVariant[variant] != null)
			{
				image.sprite = spritesVariant[variant];
			}

		}
	}

	public void SetCustomSprite(Sprite sprite)
	{
		image.sprite = sprite;
	}
}
