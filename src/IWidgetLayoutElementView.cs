using System;
using UnityEngine;

/// <summary>
/// I widget layout element.
/// </summary>
public interface IWidgetLayoutElementView {
	/// <summary>
	/// An event, so several listeners can subscribe to the button click.
	/// </summary>
	event Action OnWidgetButtonClicked;

	void SetWidgetViewModelData (WidgetViewModelData data);

	void SetTimerText (string text);
}
