// Stand-in for the MiniJSON-style global Json helper (shipped with the AppsFlyer plugin) and SharpJson's decoder.
using Newtonsoft.Json;

/// <summary>MiniJSON's encoder: compact JSON of dictionaries, lists, strings, numbers and booleans.</summary>
public static class Json
{
    public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj, Formatting.None); }
}

namespace SharpJson
{
    /// <summary>Only constructed by the game (its Decode is never called).</summary>
    public class JsonDecoder
    {
    }
}
