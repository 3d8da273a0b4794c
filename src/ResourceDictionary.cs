/*
 * Caches Resources.Load results by path so each path is loaded only once; a missing asset is
 * cached as null, and asking for a different type on the same path casts the cached object.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourceDictionary
{
    static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

    public static T Load<T>(string path) where T : Object
    {
        if (!resourceCache.ContainsKey(path))
        {
            resourceCache[path] = Resources.Load<T>(path);
        }

        return (T)resourceCache[path];
    }
}
