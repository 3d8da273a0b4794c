// Stand-in for ZeroFormatter: a byte[] round trip of the object (UTF-8 JSON bytes instead of the binary format).
using System.Text;
using Newtonsoft.Json;

namespace ZeroFormatter
{
    public static class ZeroFormatterSerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public static byte[] Serialize<T>(T obj)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj, typeof(T), Settings));
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), Settings);
        }
    }
}
