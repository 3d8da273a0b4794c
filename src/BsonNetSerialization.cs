/*
 * String provider that writes objects as BSON and carries the binary result as Base64 text.
 * Deserialize reverses this by decoding the Base64 and reading BSON back into the requested type.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

public class BsonNetSerialization : ISerializationProvider<string>
{
    public BsonNetSerialization()
    {
    }

    public T Deserialize<T>(string input)
    {
        byte[] outputBytes;
        T obj;
        outputBytes = Convert.FromBase64String(input);

        using (var memoryStream = new MemoryStream(outputBytes))
        {
            var reader = new BsonReader(memoryStream);
            var serializer = new JsonSerializer();

            obj = serializer.Deserialize<T>(reader);
        }

        return obj;
    }

    public string Serialize<T>(T input)
    {
        byte[] outputBytes;

        using (var memoryStream = new MemoryStream())
        {
            var writer = new BsonWriter(memoryStream);
            var serializer = new JsonSerializer();
            // Properties that point back to an object already being written are skipped instead of
            // making serialization throw on the loop.
            serializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

            serializer.Serialize(writer, input);

            outputBytes = memoryStream.ToArray();

            // Base64 lets the binary BSON fit into the string contract of
            // ISerializationProvider<string>.
            return Convert.ToBase64String(outputBytes);
        }

    }
}
