/// <summary>
/// Pull direction options: none, left or right.
/// </summary>
public enum PullDirection
{
	NONE,
	LEFT,
	RIGHT
}
