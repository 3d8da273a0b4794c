/*
 * Stores a GridData asset in the inherited entityData field and reads it back through a cast. The
 * parameterless constructor leaves entityData unset until Init is called.
 */
using System;
using System.Runtime.Serialization;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A board cell; its asset is a GridData.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GridEntityData : EntityBehaviourData
    {
        public GridEntityData()
        {
        }

        public GridEntityData(GridData gridData)
        {
            Init(gridData);
        }

        public void Init(GridData gridData)
        {
            entityData = gridData;
        }

        public GridData GridData
        {
            // If entityData holds an object that is not a GridData, this cast throws
            // InvalidCastException; if it is null, the property returns null.
            get { return (GridData)entityData; }
        }
    }
}
