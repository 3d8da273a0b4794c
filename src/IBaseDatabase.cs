using UnityEngine;

/// <summary>
/// I base database.
/// </summary>
public interface IBaseDatabase<T,U> where T : ScriptableObject, IResourcesDataModel<U> {
	/// <summary>
	/// Entries are keyed by string id; T must be a ScriptableObject that accepts data of type U.
	/// </summary>
	T AddData(string id, U data);

	T GetItemById(string id);

	void RemoveData(string id);
}
