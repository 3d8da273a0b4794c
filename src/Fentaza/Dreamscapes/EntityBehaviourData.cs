using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// What level data says of one board entity: its asset, and the cells it covers from (col, row).
    /// The asset is stored by its name, EntityDataName.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class EntityBehaviourData
    {
        public AbstractAssetData entityData;

        [DataMember]
        public int col;
        [DataMember]
        public int row;
        [DataMember]
        public int width = 1;
        [DataMember]
        public int height = 1;

        [DataMember]
        public virtual string EntityDataName
        {
            get { return entityData != null ? entityData.name : null; }
            set { entityData = TileDataCenter.Instance.GetData<AbstractAssetData>(value, false); }
        }

        public virtual Sprite Sprite
        {
            get { return entityData.Sprite; }
        }
    }
}
