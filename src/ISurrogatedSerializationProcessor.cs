/*
 * Converts T into a surrogate U or a string, and converts strings back into U or into an existing
 * T.
 */
using System;
using ZeroFormatter;

public interface ISurrogatedSerializationProcessor<in T, out U> {
	System.Type GetProcessedType ();

	U SerializeToSurrogateObject (T input);

	string SerializeToString (T input);

	U Deserialize (string input);

	void DeserializeToObject (string input, T obj);
}
