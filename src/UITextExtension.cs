using UnityEngine;
using UnityEngine.UI;
using RedBlueGames.Tools.TextTyper;

/// <summary>
/// UI text extension for making the string be typed over time immitating Undertale type of the text instead of UI Text component
/// </summary>
public static class UITextExtension {

	/// <summary>
	/// Reuses a TextTyper already on the text, or adds one. The default speed of -1 is handed on to
	/// the typer as is.
	/// </summary>
	public static TextTyper SetTypeText(this Text text, string resultText, float textSpeed = -1f)
	{
		var typer = text.GetComponent<TextTyper>();
		if (typer == null) {
			typer = text.gameObject.AddComponent<TextTyper>();
		}
		typer.TypeText(resultText, textSpeed);
		return typer;
	}
}
