using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A decoration layer on a board cell; its asset is a GridDecorationData.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GridDecorationEntityData : EntityBehaviourData
    {
        public GridDecorationData GridDecorationData
        {
            get { return (GridDecorationData)entityData; }
        }

        /// <summary>
        /// The effect of the decoration as placed, whatever layer it is down to.
        /// </summary>
        public GameObject ExplosionPrefab
        {
            get { return GridDecorationData.particleExplosionPrefab; }
        }
    }
}
