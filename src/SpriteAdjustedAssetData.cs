/*
 * Asset data with horizontal and vertical sprites, whose base Sprite property returns the
 * horizontal one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Sprite Adjusted Data", menuName = "Match 3/Sprite Adjusted Data", order = 0)]
public class SpriteAdjustedAssetData : AbstractAssetData
{
    public Sprite verticalSprite = null;
    public Sprite horizontalSprite = null;

    public override Sprite Sprite
    {
        get
        {
            return horizontalSprite;
        }
    }
}
