using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// I tips.
/// </summary>
public interface ITips {
	/// <summary>
	/// Sets the tips image.
	/// </summary>
	/// <param name="img">Image.</param>
	void SetTipsImage(Image img);
}
