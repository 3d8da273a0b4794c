/// <summary>
/// Names the directions a match can run: vertical, horizontal, or both.
/// </summary>
public enum MatchDirection
{
    VERTICAL,
    HORIZONTAL,
    BOTH
}
