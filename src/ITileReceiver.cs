using UnityEngine;

/// <summary>
/// I tile receiver.
/// </summary>
public interface ITileReceiver {
	GridTile BottomGrid { get; }
	bool ValidPullDiaognal { get; }
}
