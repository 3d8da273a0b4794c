using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A water stream cell and the cell its current carries the tile to.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WaterStreamEntityData : EntityBehaviourData
    {
        [DataMember]
        public int nextColumn;
        [DataMember]
        public int nextRow;
    }
}
