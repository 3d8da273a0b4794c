using System;
using UnityEngine;

/// <summary>
/// Inspector choice of a class name among baseType and its subclasses, for a string field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class InheritTypeListAttribute : PropertyAttribute
{
	public readonly Type baseType;

	public InheritTypeListAttribute(Type baseType)
	{
		this.baseType = baseType;
	}
}
