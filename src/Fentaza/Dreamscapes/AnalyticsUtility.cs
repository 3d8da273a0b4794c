/*
 * Static helpers that turn game objects into analytics values. They give a symmetric lookup from
 * two bomb tiles to a combo type, parsers that read area, day and quest number from a
 * dash-separated quest id, and mappings from booster types to coin-usage goals and IAP sources.
 * None of them hold state; each result depends only on its arguments.
 */
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
	public static class AnalyticsUtility
    {
        /// <summary>
        /// Tests the ten unordered pairs of WIZARD, MUSICIAN, ARCHER and CLOWN in turn, so CLOWN
        /// with ARCHER in either order returns CLOWN_ARCHER. If either tile has some other type,
        /// ARCHER_ARCHER is returned.
        /// </summary>
        public static AnalyticsConst.BombType GetBombComboType(ExplosiveTile bomb1, ExplosiveTile bomb2)
        {
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.WIZARD, AnalyticsConst.BombType.WIZARD))
            {
                return AnalyticsConst.BombType.WIZARD_WIZARD;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.MUSICIAN, AnalyticsConst.BombType.WIZARD))
            {
                return AnalyticsConst.BombType.MUSICIAN_WIZARD;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.MUSICIAN, AnalyticsConst.BombType.MUSICIAN))
            {
                return AnalyticsConst.BombType.MUSICIAN_MUSICIAN;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.ARCHER, AnalyticsConst.BombType.WIZARD))
            {
                return AnalyticsConst.BombType.ARCHER_WIZARD;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.ARCHER, AnalyticsConst.BombType.MUSICIAN))
            {
                return AnalyticsConst.BombType.ARCHER_MUSICIAN;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.ARCHER, AnalyticsConst.BombType.ARCHER))
            {
                return AnalyticsConst.BombType.ARCHER_ARCHER;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.CLOWN, AnalyticsConst.BombType.WIZARD))
            {
                return AnalyticsConst.BombType.CLOWN_WIZARD;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.CLOWN, AnalyticsConst.BombType.MUSICIAN))
            {
                return AnalyticsConst.BombType.CLOWN_MUSICIAN;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.CLOWN, AnalyticsConst.BombType.ARCHER))
            {
                return AnalyticsConst.BombType.CLOWN_ARCHER;
            }
            if (CheckBombsComboExplosionTypes(bomb1, bomb2, AnalyticsConst.BombType.CLOWN, AnalyticsConst.BombType.CLOWN))
            {
                return AnalyticsConst.BombType.CLOWN_CLOWN;
            }
            
            return AnalyticsConst.BombType.ARCHER_ARCHER;
        }

        /// <summary>
        /// True when the two tiles match the two targets in either order.
        /// </summary>
        private static bool CheckBombsComboExplosionTypes(ExplosiveTile bomb1, ExplosiveTile bomb2, 
                AnalyticsConst.BombType targetType1, AnalyticsConst.BombType targetType2)
        {
            AnalyticsConst.BombType type1 = bomb1.analytics_bombType;
            AnalyticsConst.BombType type2 = bomb2.analytics_bombType;

            return type1.Equals(targetType1) && type2.Equals(targetType2) || type2.Equals(targetType1) && type1.Equals(targetType2);
        }

        /// <summary>
        /// Expects ids shaped like A2-D5-3: the first dash-separated part with every A removed
        /// gives 2; int.Parse throws on non-numeric text.
        /// </summary>
        public static int GetAreaFromQuestID(string questID)
        {
            return int.Parse(questID.Split('-')[0].Replace("A", string.Empty));
        }

        /// <summary>
        /// Takes the second part with every D removed, giving 5 for A2-D5-3; ids with fewer than
        /// two parts throw IndexOutOfRangeException.
        /// </summary>
        public static int GetDayFromQuestID(string questID)
        {
            return int.Parse(questID.Split('-')[1].Replace("D", string.Empty));
        }
        
        /// <summary>
        /// Parses the third part as it stands, giving 3 for A2-D5-3.
        /// </summary>
        public static int GetQuestNumberFromQuestID(string questID)
        {
            return int.Parse(questID.Split('-')[2]);
        }
        
        /// <summary>
        /// Unmapped booster types fall back to SHOVEL, the same value as the explicit SHOVEL case.
        /// </summary>
        public static AnalyticsConst.CoinUsageGoal Booster_GetCoinUsageBooster(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    return AnalyticsConst.CoinUsageGoal.MUSICIAN_WIZARD;
                case BoosterType.RAINBOW:
                    return AnalyticsConst.CoinUsageGoal.CLOWN;
                case BoosterType.DOUBLE_FLYING:
                    return AnalyticsConst.CoinUsageGoal.DOUBLE_ARCHER;
                case BoosterType.SHOVEL:
                    return AnalyticsConst.CoinUsageGoal.SHOVEL;
                default:
                    return AnalyticsConst.CoinUsageGoal.SHOVEL;
            }
        }
        
        /// <summary>
        /// Same mapping as above but to IAP sources, again falling back to SHOVEL.
        /// </summary>
        public static AnalyticsConst.IAPSource IAP_GetIAPSourceForBooster(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.STRIPE_AREA:
                    return AnalyticsConst.IAPSource.MUSICIAN_WIZARD;
                case BoosterType.RAINBOW:
                    return AnalyticsConst.IAPSource.CLOWN;
                case BoosterType.DOUBLE_FLYING:
                    return AnalyticsConst.IAPSource.DOUBLE_ARCHER;
                case BoosterType.SHOVEL:
                    return AnalyticsConst.IAPSource.SHOVEL;
                default:
                    return AnalyticsConst.IAPSource.SHOVEL;
            }
        }
    }
}
