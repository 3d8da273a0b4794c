using UnityEngine;

/// <summary>
/// I decoration object finder.
/// </summary>
public interface IDecorationObjectFinder {
	/// <summary>
	/// Gets the GameObject by GUI.
	/// </summary>
	/// <returns>The GameObject by GUI.</returns>
	/// <param name="guid">Guid.</param>
	GameObject GetGameObjectByGUID(string guid);
}
