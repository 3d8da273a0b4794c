/// <summary>
/// Lists three interaction mechanics as plain values: flip, swap and tap.
/// </summary>
public enum MechanicType
{
    FLIP,
    SWAP,
    TAP
}
