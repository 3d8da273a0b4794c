using System;
using UnityEngine;

/// <summary>
/// Inspector drawing of a list of ExplosiveColorPair, one row per colour.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ExplosiveColorSpriteAttribute : PropertyAttribute {
}
