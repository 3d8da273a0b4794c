/// <summary>
/// Why progress reached its maximum: none, a quest, or a level.
/// </summary>
public enum ProgressMaxReason
{
	NONE,
	QUEST,
	LEVEL
}
