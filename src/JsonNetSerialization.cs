/*
 * String provider over Newtonsoft JsonConvert with default settings, serializing to and from JSON.
 */
using Newtonsoft.Json;

public class JsonNetSerialization : ISerializationProvider<string>
{
    public JsonNetSerialization()
    {
    }

    public T Deserialize<T>(string input)
    {
        return JsonConvert.DeserializeObject<T>(input);
    }

    public string Serialize<T>(T input)
    {
        return JsonConvert.SerializeObject(input);
    }
}
