/*
 * Maps each win-streak reward type to a sprite through a serializable dictionary.
 */
using AdvancedInspector;
using UnityEngine;

namespace Fentaza.Dreamscapes {
    [System.Serializable]
    public class WinStreakAssetSetting {
        public WinStreakRewardSprite rewardSprites;

        public WinStreakAssetSetting ()
        {
        }

        /// <summary>
        /// A type with no entry in the dictionary gives null.
        /// </summary>
        public Sprite GetWinStreakRewardTypeSprite (WinStreakRewardType rewardType)
        {
            if (rewardSprites.ContainsKey (rewardType)) {
                return rewardSprites [rewardType];
            }
            return null;
        }
    }

    [System.Serializable]
    public class WinStreakRewardSprite : UDictionary<WinStreakRewardType, Sprite> {
    }
}
