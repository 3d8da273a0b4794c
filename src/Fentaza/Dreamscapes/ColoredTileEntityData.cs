using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A tile whose type (a ColoredTileData) and colour (a plain TileData) are apart; it matches as
    /// its colour and shows the type's sprite for that colour.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ColoredTileEntityData : TileEntityData
    {
        public TileData tileColor;

        public ColoredTileEntityData()
        {
        }

        public ColoredTileEntityData(TileData tileData)
            : base(tileData)
        {
        }

        public override Sprite Sprite
        {
            get { return ((ColoredTileData)entityData).GetSpriteForColor(tileColor); }
        }
    }
}
