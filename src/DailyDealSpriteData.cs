/*
 * A pair of icons for one deal slot: a normal sprite and a hot variant.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyDealSpriteData
{
    public Sprite spriteNormal;
    public Sprite spriteHot;
}
