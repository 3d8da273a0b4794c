// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask over a fixed layer table (Unity's built-in layers plus the project's).
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers, then the layers the game names (NameToLayer) and the ones its match-three masks stand for.
        static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
            { 8, "Pathable" }, { 9, "Interactable" }, { 10, "Cutscene" }, { 11, "Tile" }, { 12, "Grid" }, { 13, "Blocker" },
        };

        [SerializeField] int m_Bits;

        public int value { get { return m_Bits; } set { m_Bits = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Bits; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { m_Bits = bits }; }

        public static string LayerToName(int layer)
        {
            string name;
            return layers.TryGetValue(layer, out name) ? name : "";
        }

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in layers)
                if (pair.Value == layerName) return pair.Key;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
