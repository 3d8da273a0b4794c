/*
 * Grid cell asset with a base sprite, alternate sprites, a sorting index, border data and
 * behaviour flags. GetSprite cycles through the base and alternate sprites by number.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Match 3/Grid Data", fileName = "Grid Data", order = 1)]
public class GridData : SpritedAssetData {
	[Header("Grid Info")]
	public List<Sprite> gridAdditionalSprites;

	public int sortingIndex;

	public BorderData borderData;

	[Header("Grid Behaviour")]
	[Space]
	public bool moveable;

	public bool interactable;

	public bool isBordered = true;

	public Sprite GetSprite(int number) {
		if (gridAdditionalSprites != null && gridAdditionalSprites.Count > 0) {
			// This cycles over Count+1 slots, with slot 0 as the base sprite. With two extras,
			// numbers 0, 1, 2 and 3 give base, first, second and base. A negative number leaves a
			// remainder of zero or less, so it yields the base sprite.
			int temp = number % (gridAdditionalSprites.Count+1);
			if (temp > 0) {
				return gridAdditionalSprites [temp - 1];
			} else {
				return dataSprite;
			}
		} else {
			return dataSprite;
		}
	}
}
