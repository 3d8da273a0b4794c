/// <summary>
/// Distinguishes two popup kinds: one offering a choice, one giving notification.
/// </summary>
public enum PopupType
{
    POPUP_CHOICE,
    POPUP_NOTIFICATION
}
