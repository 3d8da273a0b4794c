/// <summary>
/// Tells whether a booster came from the player or the system.
/// </summary>
public enum PlayerBoosterSource
{
	PLAYER,
	SYSTEM
}
