/*
 * Grid decoration asset that links to a further decoration through nextGridDecoration. Both the
 * hit-point count and the same-decoration test walk this chain to its end.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Match 3/Grid Decoration Data", fileName = "Grid Decoration Data", order = 2)]
public class GridDecorationData : AbstractAssetData {
	public Sprite gridDecorationSprite;
	public GridDecorationData nextGridDecoration;

	public GameObject particleExplosionPrefab;

	[InheritTypeList (typeof(Fentaza.Dreamscapes.GridDecorationEntityData))]
	public string desiredClassType;

	public bool interactable = true;

	public bool moveable = true;

	public bool destroyable = true;

	public override Sprite Sprite {
		get {
			return gridDecorationSprite;
		}
	}

	public bool HasNextDecoration {
		get {
			return nextGridDecoration != null;
		}
	}

	/// <summary>
	/// Hit points count the links from this decoration to the end of the chain, this one included.
	/// In a chain A→B→C, A has 3 and C has 1.
	/// </summary>
	public int GetHp() {
		int temp = 0;
		GridDecorationData gdd = this;
		do {
			temp++;
			gdd = gdd.nextGridDecoration;
		} while (gdd != null);
		return temp;
	}

	/// <summary>
	/// Returns true when either decoration is reachable from the other along the chain, checked
	/// downward from this one first and then from the argument. So A and C in A→B→C match in either
	/// argument order, while decorations on separate chains never match.
	/// </summary>
	public bool IsSameGridDecoration(GridDecorationData gridDecorationData) {
		GridDecorationData gdd = this;
		do {
			if (gdd.Equals (gridDecorationData)) {
				return true;
			}
			gdd = gdd.nextGridDecoration;
		} while(gdd != null);
		// check upwards
		gdd = gridDecorationData;
		do {
			if (gdd.Equals (this)) {
				return true;
			}
			gdd = gdd.nextGridDecoration;
		} while(gdd != null);
		return false;
	}
}
