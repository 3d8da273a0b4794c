/*
 * Static wrapper over ES2 storage. It maps each DataKeys member to the string in its StringValue
 * attribute, then checks, loads and saves data under that key.
 */
using UnityEngine;
using CodeBureau;

public class SaveManager : MonoBehaviour
{
    public enum DataKeys
    {
        [StringValue("environment_levels")]EnvironmentLevels,
    }

    public static bool HasDataKey(SaveManager.DataKeys dataKey)
    {
        return ES2.Exists(StringEnum.GetStringValue(dataKey));
    }

    public static T GetData<T>(SaveManager.DataKeys dataKey, object defaultValue = null) where T : new()
    {
        string key = StringEnum.GetStringValue(dataKey);
        if (ES2.Exists(key))
        {
            return ES2.Load<T>(key);
        }
        // With no saved entry, the caller's default is cast to T and returned.
        return (T) defaultValue;
    }

    public static void SaveData<T>(SaveManager.DataKeys dataKey, T data)
    {
        ES2.Save<T>(data, StringEnum.GetStringValue(dataKey));
    }
}
