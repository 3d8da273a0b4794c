using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A teleporter: it takes tiles at its own cell (col, row) and puts them out at the spawner cell.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TeleporterData : EntityBehaviourData
    {
        [DataMember]
        public int spawnerColumn;
        [DataMember]
        public int spawnerRow;
    }
}
