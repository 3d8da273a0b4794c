/// <summary>
/// Where a bomb combo effect appears: at the first bomb, the second, between them, the board centre,
/// or (TARGETED, the default) wherever the combo aims.
/// </summary>
public enum ExplosionComboPosition
{
    TARGETED,
    SOURCE_TILE,
    TARGET_TILE,
    CENTER_TILE,
    CENTER_SCREEN
}
