/// <summary>
/// The multipliers applied to config values; GameConfigGetter holds it. No multiplier is active, so
/// every getter applies 1.
/// </summary>
public class MultiplierSystem
{
}
