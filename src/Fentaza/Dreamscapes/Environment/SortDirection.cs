/*
 * Sort directions with explicit values, so the numeric order differs from the declaration order.
 * None is zero.
 */
namespace Fentaza.Dreamscapes.Environment
{
	public enum SortDirection
	{
		None,
		NorthToSouth = 1,
		SouthToNorth = 10,
		NorthWestToSouthEast = 2,
		NorthEastToSouthWest = 3,
		SouthEastToNorthWest = 8,
		SouthWestToNorthEast = 9,
		WestToEast = 4,
		EastToWest = 5,
		CircularOut = 6,
		CircularIn = 7,
		Random = 11
	}
}
