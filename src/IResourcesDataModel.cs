using UnityEngine;

/// <summary>
/// I resources data model.
/// </summary>
public interface IResourcesDataModel<T> {
	/// <summary>
	/// Takes the same id and data pair that IBaseDatabase.AddData receives.
	/// </summary>
	void SetData (string id, T data);
}
