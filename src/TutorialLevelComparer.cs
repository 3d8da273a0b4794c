/// <summary>
/// Comparison applied to a tutorial level: equal, at least, or greater.
/// </summary>
public enum TutorialLevelComparer
{
	EQUAL_TO,
	EQUAL_OR_GREATER_THAN,
	GREATER_THAN
}
