using System;
using UnityEngine;

/// <summary>
/// Border sprites of a grid kind: outer sides and corners, then the inner ones.
/// </summary>
[Serializable]
public class BorderData {
	public Sprite topBorder;
	public Sprite bottomBorder;
	public Sprite leftBorder;
	public Sprite rightBorder;

	public Sprite topLeftBorder;
	public Sprite topRightBorder;
	public Sprite bottomLeftBorder;
	public Sprite bottomRightBorder;

	public Sprite topInnerBorder;
	public Sprite bottomInnerBorder;
	public Sprite LeftInnerBorder;
	public Sprite RightInnerBorder;

	public Sprite topLeftInnerBorder;
	public Sprite topRightInnerBorder;
	public Sprite bottomLeftInnerBorder;
	public Sprite bottomRightInnerBorder;
}
