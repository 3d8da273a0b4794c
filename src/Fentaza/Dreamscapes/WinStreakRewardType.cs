/*
 * Win-streak reward kinds: four explosive variants or an added move.
 */
namespace Fentaza.Dreamscapes
{
	public enum WinStreakRewardType
	{
		EXPLOSIVE_RAINBOW,
		EXPLOSIVE_AREA,
		EXPLOSIVE_ARCHER,
		EXPLOSIVE_STRIPE,
		ADD_MOVE
	}
}
