using ZeroFormatter;

/// <summary>
/// I serialization provider.
/// </summary>
public interface ISerializationProvider<U> {
	/// <summary>
	/// Serialize the specified input.
	/// </summary>
	/// <param name="input">Input.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	U Serialize<T> (T input);

	/// <summary>
	/// Deserialize the specified input.
	/// </summary>
	/// <param name="input">Input.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	T Deserialize<T> (U input);
}
