/*
 * Byte-array provider that uses DataContractSerializer, with a serializer built for the requested
 * type on each call.
 */
using System.IO;
using System.Runtime.Serialization;

public class BinarySerialization : ISerializationProvider<byte[]>
{
    public BinarySerialization()
    {
    }

    public T Deserialize<T>(byte[] input)
    {
        using (var memStream = new MemoryStream())
        {
            var serializer = new DataContractSerializer(typeof(T));

            // ReadObject reads from the stream's current position, so the stream is rewound to the
            // start after the bytes are written into it.
            memStream.Write(input, 0, input.Length);
            memStream.Seek(0, SeekOrigin.Begin);

            object output = serializer.ReadObject(memStream);

            return (T)output;
        }
    }

    public byte[] Serialize<T>(T input)
    {
        // Null input gives a null array rather than a serialized payload.
        if (input == null)
        {
            return null;
        }

        var serializer = new DataContractSerializer(typeof(T));

        using (var memoryStream = new MemoryStream())
        {
            serializer.WriteObject(memoryStream, input);
            return memoryStream.ToArray();
        }
    }
}
