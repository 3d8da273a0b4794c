/// <summary>
/// A popup button's click handler (PopupData.buttonHandler).
/// </summary>
public delegate void ButtonDelegate();
