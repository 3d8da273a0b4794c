namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// A character that walks to a point along a path.
    /// </summary>
    public interface ICharacterWalk
    {
    }
}
