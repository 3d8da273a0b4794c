using UnityEngine;

/// <summary>
/// Enum gown result.
/// </summary>
public enum EnumGownResult {
	/// <summary>
	/// The underlying values 0 to 2 follow declaration order; reordering changes stored ints.
	/// </summary>
	START, END, EXPIRED
}
