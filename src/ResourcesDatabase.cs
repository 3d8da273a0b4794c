/*
 * Abstract ScriptableObject base for databases whose entries are assets under a Resources folder.
 * GetItemById loads an entry by id from that folder on first request and keeps it in a cache.
 * Later requests for the same id return the cached result, including a null from a missing asset.
 * Subclasses only supply the type parameters and the folder.
 */
using System.Collections.Specialized;
using UnityEngine;

public abstract class ResourcesDatabase<T, U> : ScriptableObject, IBaseDatabase<T,U>
   where T : ScriptableObject, IResourcesDataModel<U>
{
    public AssetPathHolder ResourceFolder;

    public OrderedDictionary cache;

    public T GetItemById(string id)
    {
        // Created on first lookup; Unity does not serialize an OrderedDictionary, so the field
        // starts out null.
        if (cache == null)
        {
            cache = new OrderedDictionary();
        }

        T cacheItem;

        if (cache.Contains(id))
        {
            cacheItem = (T) cache[id];
        }
        else
        {
            // Folder and id are joined by "/": folder "Cinematics" with id "Q1" loads
            // Resources/Cinematics/Q1. A missing asset gives null, and that null is cached.
            cacheItem = Resources.Load<T>(string.Format("{0}/{1}", ResourceFolder.FolderName, id));
            cache.Add(id, cacheItem);
        }

        return cacheItem;
    }

    public T AddData(string id, U data)
    {
        return null;
    }

    public void RemoveData(string id)
    {
    }
}
