using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A decoration on a tile with the hits it takes; its asset is a TileDecorationData.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TileDecorationEntityData : EntityBehaviourData
    {
        [DataMember]
        public int Hp = 1;

        public TileDecorationData TileDecorationData
        {
            get { return (TileDecorationData)entityData; }
        }
    }
}
