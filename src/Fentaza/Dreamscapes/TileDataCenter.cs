using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The match-three asset data by key (the asset name), as level data names it.
    /// </summary>
    public class TileDataCenter
    {
        private static TileDataCenter instance;

        public static TileDataCenter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TileDataCenter();
                }
                return instance;
            }
        }

        /// <summary>
        /// Null when no asset of type T has that key. With clone, a copy the caller may change.
        /// </summary>
        public T GetData<T>(string id, bool clone) where T : AbstractAssetData
        {
            T data = AbstractAssetDataLoader.GetData<T>(id);
            if (clone && data != null)
            {
                return Object.Instantiate(data);
            }
            return data;
        }
    }
}
