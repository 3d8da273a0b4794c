using UnityEngine;

/// <summary>
/// I lose window. 
/// </summary>
public interface ILoseWindow {
	
	/// <summary>
	/// Shows the lose window.
	/// </summary>
	void ShowLoseWindow();
}
