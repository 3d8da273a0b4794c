/*
 * Lazily loads the Resources asset named DatabaseReference on first access and caches it. If no
 * asset is found, every access logs an error and returns null.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "DatabaseReference", menuName = "Dreamscapes/Create DatabaseReference")]
public class DatabaseReference : ScriptableObject
{
    private static DatabaseReference instance;

    public static DatabaseReference Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<DatabaseReference>("DatabaseReference");
            }
            if (instance == null)
            {
                Debug.LogError("Database reference not found. please create it and place it under Editor/Resources Folder");
            }
            return instance;
        }
    }
}
