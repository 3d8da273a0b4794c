using UnityEngine;

/// <summary>
/// I confirm play on window. 
/// </summary>
public interface IConfirmPlayOnWindow {

	/// <summary>
	/// Shows the confirm play on window.
	/// </summary>
	void ShowConfirmPlayOnWindow();
}
