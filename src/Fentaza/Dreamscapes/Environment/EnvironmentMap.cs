using System;
using System.Collections.Generic;
using AdvancedInspector;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Pathfinding;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// The garden map as isometric layers: each named layer keeps its tiles by grid cell under its
    /// own container, and every layer container sits under LayersContainer.
    /// </summary>
    public class EnvironmentMap : MonoBehaviour
    {
        public Transform LayersContainer;
        public StringMapLayerDictionary MapLayersDictionary = new StringMapLayerDictionary();

        [Serializable]
        public class MapLayer
        {
            public Transform Container;
            public Dictionary<Int2, IsoTransform> NewIsoTransforms = new Dictionary<Int2, IsoTransform>();
        }

        [Serializable]
        public class StringMapLayerDictionary : UDictionary<string, MapLayer> { }

        [Serializable]
        public class StringGameObjectDictionary : UDictionary<string, GameObject> { }
    }
}
