/*
 * Generic base that converts between a live object T and a serializable surrogate U. U needs a
 * parameterless constructor and copies data through SetSerializedData and GetSerializedData.
 * String forms go through a JsonUtility provider. Conversion back writes into an existing T
 * instead of creating one. The methods are virtual so subclasses can add steps after the base
 * copy.
 */
using System;
using Newtonsoft.Json;
using ZeroFormatter;

public abstract class SurrogatedSerializationProcessor<T, U> : ISurrogatedSerializationProcessor<T, U>
    where U : ISurrogateClass<T>, new()
{
    /// <summary>
    /// Set to typeof(T) by the constructor and returned by GetProcessedType.
    /// </summary>
    public Type serializedType;

    private ISerializationProvider<string> serializationProvider = new JsonUtilitySerialization();

    protected SurrogatedSerializationProcessor()
    {
        this.serializedType = typeof(T);
    }

    public Type GetProcessedType()
    {
        return serializedType;
    }

    public virtual U SerializeToSurrogateObject(T input)
    {
        // A fresh surrogate is made per call and filled from the input, so later changes to input
        // don't reach the returned surrogate.
        U surrogateInput = new U();
        surrogateInput.SetSerializedData(input);

        return surrogateInput;
    }

    public virtual string SerializeToString(T input)
    {
        U surrogateInput = new U();
        surrogateInput.SetSerializedData(input);

        return serializationProvider.Serialize(surrogateInput);
    }

    public virtual U Deserialize(string input)
    {
		return serializationProvider.Deserialize<U>(input);
    }

    public virtual void DeserializeToObject(string input, T obj)
    {
        // The caller supplies obj, which the parsed surrogate fills in place.
        serializationProvider.Deserialize<U>(input).GetSerializedData(obj);
    }

    public virtual void ConvertFromSurrogateObject(U surrogate, T obj)
    {
        surrogate.GetSerializedData(obj);
    }
}
