/*
 * String provider over Unity JsonUtility. AreaDeserializer uses it, and
 * SurrogatedSerializationProcessor uses it internally.
 */
using UnityEngine;

public class JsonUtilitySerialization : ISerializationProvider<string>
{
    public JsonUtilitySerialization()
    {
    }

    public T Deserialize<T>(string input)
    {
        return JsonUtility.FromJson<T>(input);
    }

    public string Serialize<T>(T input)
    {
        return JsonUtility.ToJson(input);
    }
}
