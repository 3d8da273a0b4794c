/*
 * Ties win-streak reward types to board explosives: the four explosive reward types map to
 * explosive kinds, and every other type maps to ExplosiveType.NONE.
 */
namespace Fentaza.Dreamscapes {
	public static class WinStreakRewardTypeExtension {
		public static bool IsExplosiveType (this WinStreakRewardType rewardType)
		{
			switch (rewardType) {
			case WinStreakRewardType.EXPLOSIVE_RAINBOW:
			case WinStreakRewardType.EXPLOSIVE_AREA:
			case WinStreakRewardType.EXPLOSIVE_ARCHER:
			case WinStreakRewardType.EXPLOSIVE_STRIPE:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Covers the same four types that IsExplosiveType accepts; the archer reward maps to the
		/// FLYING explosive.
		/// </summary>
		public static ExplosiveType GetExplosiveType (this WinStreakRewardType rewardType)
		{
			switch (rewardType) {
			case WinStreakRewardType.EXPLOSIVE_ARCHER:
				return ExplosiveType.FLYING;
			case WinStreakRewardType.EXPLOSIVE_AREA:
				return ExplosiveType.AREA;
			case WinStreakRewardType.EXPLOSIVE_RAINBOW:
				return ExplosiveType.RAINBOW;
			case WinStreakRewardType.EXPLOSIVE_STRIPE:
				return ExplosiveType.STRIPE;
			default:
				return ExplosiveType.NONE;
			}
		}
	}
}
