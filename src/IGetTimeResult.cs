using System;

/// <summary>
/// I get time result.
/// </summary>
public interface IGetTimeResult {
	/// <summary>
	/// Only meaningful when IsSuccess is true; otherwise check Error.
	/// </summary>
	DateTime Time { get; }

	Exception Error { get; }

	bool IsSuccess { get; }
}
