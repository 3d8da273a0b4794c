/*
 * Describes a cloud save or load outcome: success, key, value, error text and category, and data
 * version. T is covariant.
 */
namespace Fentaza.CloudSave
{
	public enum CloudSaveErrorType
	{
		None,
		InvalidVersion,
		CloudSaveEmpty,
		ServiceError,
		DataConflict
	}

	public interface ICloudSaveResult<out T>
	{
		bool IsSuccess { get; }
		string Key { get; }
		T Value { get; }
		string ErrorMessage { get; }
		CloudSaveErrorType ErrorType { get; }
		int DataVersion { get; }
	}
}
