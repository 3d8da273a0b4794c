/*
 * Generic ScriptableObject asset exposing the IBaseDatabase lookup, add, batch-add and remove
 * operations for data-model assets T that wrap payloads U, with a configurable resource folder.
 */
using UnityEngine;

public class AssetDbDatabase<T, U> : ScriptableObject, IBaseDatabase<T, U>
    where T : ScriptableObject, IResourcesDataModel<U>
{
    public AssetPathHolder ResourceFolder;

    public T GetItemById(string id)
    {
        return null;
    }

    public T AddData(string id, U data)
    {
        
        return null;
    }

    public T AddDataBatchMode(string id, U data)
    {
        
        return null;
    }

    public void EndAddDataBatch()
    {
    }

    public void RemoveData(string id)
    {
    }
}
