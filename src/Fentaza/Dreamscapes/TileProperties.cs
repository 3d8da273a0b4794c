using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// One cell of a level's board: the cell, its tile, and their decorations. A random cell has its
    /// tile drawn from the level's random tiles; a spawner cell makes new tiles fall in.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TileProperties
    {
        [DataMember]
        public Vector2Int Position { get; set; }

        [DataMember]
        public TileEntityData TileEntityData { get; set; }

        [DataMember]
        public GridEntityData GridEntityData { get; set; }

        [DataMember]
        public List<TileDecorationEntityData> TileDecorationDatas { get; set; }

        [DataMember]
        public List<GridDecorationEntityData> GridDecorationDatas { get; set; }

        [DataMember]
        public bool IsRandom { get; set; }

        [DataMember]
        public bool IsSpawner { get; set; }

        public TileProperties()
        {
            TileDecorationDatas = new List<TileDecorationEntityData>();
            GridDecorationDatas = new List<GridDecorationEntityData>();
        }

        public TileData TileData
        {
            get { return (TileData)TileEntityData.entityData; }
        }

        public GridData GridData
        {
            get { return GridEntityData.GridData; }
        }
    }
}
