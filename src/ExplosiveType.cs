/// <summary>
/// Bomb kinds. ToString() names go into analytics combo ids ("RAINBOW_AREA", "DOUBLE_STRIPE").
/// </summary>
public enum ExplosiveType
{
    NONE,
    STRIPE,
    AREA,
    FLYING,
    RAINBOW
}
