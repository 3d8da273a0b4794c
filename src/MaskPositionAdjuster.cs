using UnityEngine;

/// <summary>
/// A see-through tutorial mask placed over a point of the board; it keeps its depth on the canvas.
/// </summary>
public class MaskPositionAdjuster : MonoBehaviour
{
	public void SetWorldPos(Vector2 pos)
	{
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}
}
