using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A tile on the board; its asset is a TileData.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TileEntityData : EntityBehaviourData, IHealth
    {
        public TileEntityData()
        {
        }

        public TileEntityData(TileData tileData)
        {
            Init(tileData);
        }

        public virtual void Init(TileData tileData)
        {
            entityData = tileData;
        }

        public override string EntityDataName
        {
            get { return base.EntityDataName; }
            set { entityData = TileDataCenter.Instance.GetData<TileData>(value, false); }
        }

        /// <summary>
        /// The effect shown when the tile is matched.
        /// </summary>
        public virtual GameObject ExplosionPrefab
        {
            get { return ((TileData)entityData).matchExplosionPrefab; }
        }

        /// <summary>
        /// A plain tile goes with one hit.
        /// </summary>
        public virtual int Health { get { return 1; } }
    }
}
