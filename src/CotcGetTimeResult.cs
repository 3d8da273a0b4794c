/*
 * Read-only result of a server time request: time, error and success flag. The second constructor
 * leaves Time at its default DateTime value and defaults IsSuccess to false.
 */
using System;

public class CotcGetTimeResult : IGetTimeResult {
	public DateTime Time { get; private set; }
	public Exception Error { get; private set; }
	public bool IsSuccess { get; private set; }
	
	public override string ToString() {
		return string.Format("[CotcGetTimeResult: Time={0}, Error={1}, IsSuccess={2}]", Time, Error, IsSuccess);
	}

	public CotcGetTimeResult(DateTime time, bool isSuccess = true, Exception error = null) {
		this.Time = time;
		this.Error = error;
		this.IsSuccess = isSuccess;
	}

	public CotcGetTimeResult(bool isSuccess = false, Exception error = null) {
		this.Error = error;
		this.IsSuccess = isSuccess;
	}
}
