/// <summary>
/// The four orthogonal neighbour directions, plus SELF for the origin itself.
/// </summary>
public enum NeighbourDirection
{
    SELF,
    TOP,
    BOTTOM,
    LEFT,
    RIGHT
}
