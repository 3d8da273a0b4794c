using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// Marks a landmark on the map: its id, and the key (quest id) of the decoration it shows.
    /// </summary>
    public class LandmarkElement : MonoBehaviour
    {
        public string Id;
        public string SelectedKey;
    }
}
