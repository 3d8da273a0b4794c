using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A striped bomb and the way its stripe runs.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StripeExplosiveEntityData : ExplosiveTileEntityData
    {
        [DataMember]
        public StripeDirection stripeDirection;

        public StripeExplosiveEntityData()
        {
        }

        public StripeExplosiveEntityData(TileData tileData)
            : base(tileData)
        {
        }
    }
}
