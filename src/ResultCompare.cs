/// <summary>
/// Three-way comparison outcome between two results: older, same, or newer.
/// </summary>
public enum ResultCompare
{
    OLDER,
    SAME,
    NEWER
}
