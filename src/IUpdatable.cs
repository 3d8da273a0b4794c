/// <summary>
/// I updatable.
/// </summary>
public interface IUpdatable {
	/// <summary>
	/// Gets both the current and the previous time, so implementers can use the step between them.
	/// </summary>
	void Update (float currentTime, float previousTime);

	void Finish ();
}
