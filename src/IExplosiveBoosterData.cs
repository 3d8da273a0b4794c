using System.Collections.Generic;

/// <summary>
/// I explosive booster data.
/// </summary>
public interface IExplosiveBoosterData {

	/// <summary>
	/// Typed as List, so callers can add or remove entries through it.
	/// </summary>
	List<ExplosiveData> Explosives { get; }
}
