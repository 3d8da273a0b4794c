using System;

/// <summary>
/// I in game booster.
/// </summary>
public interface IInGameBooster {
	/// <summary>
	/// A settable callback holds only one handler, so assigning replaces any earlier one.
	/// </summary>
	Action<bool> OnAnimationSmash {
		get;
		set;
	}

	Tile SmashedTile{ get; }
	BoosterType Type { get; }

	void Use(Tile tile);
}
