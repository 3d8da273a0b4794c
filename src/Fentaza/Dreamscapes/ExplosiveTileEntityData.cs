using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A bomb tile; its asset is an ExplosiveData. As a despawner it marks a hit as an explosion.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExplosiveTileEntityData : ColoredTileEntityData
    {
        public ExplosiveTileEntityData()
        {
        }

        public ExplosiveTileEntityData(TileData tileData)
            : base(tileData)
        {
        }

        public ExplosiveData ExplosiveData
        {
            get { return (ExplosiveData)entityData; }
        }
    }
}
