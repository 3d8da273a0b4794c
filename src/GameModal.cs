/// <summary>
/// The modal dialog open over the match-three HUD; NONE when no dialog is up.
/// </summary>
public enum GameModal
{
    NONE,
    DIALOG_SURRENDER,
    DIALOG_PLAYON,
    DIALOG_BOOSTER_CHOOSE,
    DIALOG_HAMMER
}
