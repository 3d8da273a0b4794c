/// <summary>
/// Surrogate class provide translation to proper serialize types.
/// </summary>
public interface ISurrogateClass<in T> {

	/// <summary>
	/// Sets the serialized data.
	/// </summary>
	/// <remarks>I am a object mapper that pass deserialized object into the target object. </remarks>
	/// <param name="input">Input.</param>
	void SetSerializedData(T input);

	/// <summary>
	/// Gets the serialized data.
	/// </summary>
	/// <remarks>I am a object mapper that pass target object into deserialize object. So then it can be saved into file or send to other places.</remarks>
	/// <param name="obj">Object.</param>
	void GetSerializedData(T obj);
}
