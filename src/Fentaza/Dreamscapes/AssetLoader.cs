using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Loads assets shipped under Resources; one place the services go through instead of calling
    /// Resources themselves.
    /// </summary>
    public class AssetLoader
    {
        /// <summary>
        /// Null when nothing of that type is at the path.
        /// </summary>
        public T LoadResources<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }

        /// <summary>
        /// Every asset of that type in the folder; empty when there is none.
        /// </summary>
        public T[] LoadAllResources<T>(string path) where T : Object
        {
            return Resources.LoadAll<T>(path);
        }
    }
}
