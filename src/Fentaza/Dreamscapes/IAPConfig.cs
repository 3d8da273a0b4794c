/*
 * Two enums classify in-app purchase prizes: what is awarded, and how the prize data is
 * structured.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    public enum IAPPrizeType
    {
        COIN,
        LIFE,
        BOOSTER_RAINBOW,
        BOOSTER_STRIPE_AREA,
        BOOSTER_DOUBLE_FLYING,
        BOOSTER_SHOVEL,
        UNLIMITED_LIFE,
        REPLENISH_LIFE,
        SPECIAL_LIFE,
        /// <summary>
        /// NONE is last, so a default prize type is COIN, not NONE.
        /// </summary>
        NONE
    }
    
    public enum IAPPrizeDataType
    {
        STANDARD,
        BUNDLE,
        VIP,
        REFERENCE,
    }
}
