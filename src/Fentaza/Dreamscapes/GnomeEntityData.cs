/*
 * Entity data for the gnome that reads its art from a SpriteAdjustedAssetData and picks a
 * horizontal or vertical sprite from the entity's footprint.
 */
using Fentaza.Dreamscapes;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [System.Serializable]
    public class GnomeEntityData : EntityBehaviourData
    {
        public SpriteAdjustedAssetData GnomeAssetData
        {
            get
            {
                if (entityData != null)
                {
                    // This is a hard cast, so entityData of any other type throws
                    // InvalidCastException.
                    return (SpriteAdjustedAssetData)entityData;
                }

                return null;
            }
        }

        public override Sprite Sprite
        {
            get
            {
                // Ties count as horizontal. A 2x1 or 2x2 footprint gets horizontalSprite, and a
                // 1x2 footprint gets verticalSprite.
                if (width >= height)
                {
                    return GnomeAssetData.horizontalSprite;
                }

                return GnomeAssetData.verticalSprite;
            }
        }
    }
}
