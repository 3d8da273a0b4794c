using System;
using UnityEngine;

/// <summary>
/// How a coloured tile looks in one colour (explosiveColorKey).
/// </summary>
[Serializable]
public class ExplosiveColorPair {
	public TileData explosiveColorKey;
	public Sprite explosiveColorSprite;
	public RuntimeAnimatorController frameAnimator;
}
