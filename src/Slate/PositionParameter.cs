/*
 * Holds a position either as a stored vector in a chosen space or as a Transform reference whose
 * world position takes over value and space whenever it is set.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Slate{

    [Serializable]
    public struct PositionParameter : ITransformableHelperParameter {
        
        [SerializeField][FormerlySerializedAs("transform")]
        private Transform _transform;
        [SerializeField][FormerlySerializedAs("vector")]
        private Vector3 _vector;
        [SerializeField]
        private TransformSpace _space;

        ///------------------------------

        public bool useAnimation{
            get {return _transform == null;}
        }

        public TransformSpace space{
            // A set Transform forces World because value then returns transform.position, a world
            // coordinate.
            get {return transform != null? TransformSpace.World : _space;}
            private set {_space = value;}
        }

        public Transform transform{
            get {return this._transform;}
            private set { _transform = value; }
        }
        
        public Vector3 value{
            get {return transform != null? transform.position : _vector;}
            // Writes only _vector, so with a Transform set the getter still returns that
            // Transform's position.
            set {_vector = value;}
        }

        //for inspector
        public override string ToString(){
            return transform != null? transform.name : _vector.ToString();
        }
    }
}
