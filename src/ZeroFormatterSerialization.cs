/*
 * Byte-array provider that passes both directions unchanged to ZeroFormatterSerializer.
 */
using UnityEngine;

public class ZeroFormatterSerialization : ISerializationProvider<byte[]>
{
	public ZeroFormatterSerialization ()
	{

	}

	public T Deserialize<T>(byte[] input) 
	{
		return ZeroFormatter.ZeroFormatterSerializer.Deserialize<T> (input);
	}

	public byte[] Serialize<T>(T input) 
	{
		return ZeroFormatter.ZeroFormatterSerializer.Serialize<T> (input);
	}
}
