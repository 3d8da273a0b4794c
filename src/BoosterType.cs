/// <summary>
/// Booster ids. ToString() names are used as analytics values and save keys, so renaming one changes
/// what is stored.
/// </summary>
public enum BoosterType
{
    NONE,
    SHOVEL,
    SHOVEL_AREA,
    SHOVEL_STRIPE,
    STRIPE_AREA,
    RAINBOW,
    COLOR_FLOOD,
    COLOR_STRIPE,
    DOUBLE_FLYING,
    HORIZONTAL_TWIST,
    HORIZONTAL_VERTICAL
}
