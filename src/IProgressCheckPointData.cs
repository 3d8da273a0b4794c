using System.Collections.Generic;

/// <summary>
/// I progress check point data.
/// </summary>
public interface IProgressCheckPointData {
	/// <summary>
	/// Gets the current progress.
	/// </summary>
	/// <value>The current progress.</value>

	int CurrentProgress { get; }

	/// <summary>
	/// Gets the max progress.
	/// </summary>
	/// <value>The max progress.</value>
	int MaxProgress { get; }

	/// <summary>
	/// Gets the check points.
	/// </summary>
	/// <value>The check points.</value>
	List<CheckPointViewData> CheckPoints { get; }
}
