// Stand-in for Ultimate Isometric Toolkit: the 2:1 isometric projection, IsoTransform (an iso-space position the transform follows) and GridGraph, the list of walkable tiles.
using System;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine;

namespace Assets.UltimateIsometricToolkit.Scripts.Utils
{
    /// <summary>Iso space: x and z on the ground, y up. A unit ground tile is a 1 x 0.5 diamond on screen; height lifts by
    /// 0.5 per unit and is kept in Unity z (negative towards the camera), so both directions are exact inverses.</summary>
    public static class Isometric
    {
        public static Vector3 IsoToUnitySpace(Vector3 iso)
        {
            return new Vector3((iso.x - iso.z) * 0.5f, (iso.x + iso.z) * 0.25f + iso.y * 0.5f, -iso.y);
        }

        public static Vector3 UnityToIsoSpace(Vector3 unity)
        {
            float height = -unity.z;
            float sum = (unity.y - height * 0.5f) * 4f, difference = unity.x * 2f;
            return new Vector3((sum + difference) / 2f, height, (sum - difference) / 2f);
        }
    }
}

namespace Assets.UltimateIsometricToolkit.Scripts.Core
{
    public class IsoTransform : MonoBehaviour
    {
        [SerializeField] Vector3 _position;
        [NonSerialized] bool placed;

        /// <summary>The position in iso space; setting it moves the transform to the projected point.</summary>
        public Vector3 Position
        {
            get { Place(); return _position; }
            set { placed = true; _position = value; transform.position = Isometric.IsoToUnitySpace(value); }
        }

        void Awake() { Place(); }

        // An object placed in Unity space gets the matching iso position.
        void Place()
        {
            if (placed) return;
            placed = true;
            _position = Isometric.UnityToIsoSpace(transform.position);
        }
    }
}

namespace Assets.UltimateIsometricToolkit.Scripts.Pathfinding
{
    /// <summary>The walkable tiles; UpdateGraph drops the destroyed ones.</summary>
    public class GridGraph : MonoBehaviour
    {
        public List<Core.IsoTransform> Walkables = new List<Core.IsoTransform>();

        public void UpdateGraph()
        {
            Walkables.RemoveAll(w => w == null);
        }
    }
}
