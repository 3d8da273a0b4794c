/*
 * Eight compass directions; North is zero, so it is the default.
 */
namespace Fentaza.Dreamscapes
{
	public enum Direction
	{
		North,
		South,
		West,
		East,
		NorthEast,
		NorthWest,
		SouthEast,
		SouthWest
	}
}
