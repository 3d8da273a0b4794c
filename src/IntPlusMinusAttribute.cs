using System;
using UnityEngine;

/// <summary>
/// Inspector drawing of an int with minus and plus buttons, kept on one side of a bound: MIN keeps
/// it at the bound or above, MAX at the bound or below.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class IntPlusMinusAttribute : PropertyAttribute
{
    public enum GapType
    {
        MIN,
        MAX
    }

    public int bound;
    public GapType gapType;

    public IntPlusMinusAttribute(int bound, GapType gapType)
    {
        this.bound = bound;
        this.gapType = gapType;
    }
}
