using UnityEngine;

/// <summary>
/// Base of the match-three assets (tiles, grids, decorations, special entities). The asset itself
/// is what goals count, so it is reported as the goal object.
/// </summary>
public abstract class AbstractAssetData : ScriptableObject, IGoalObject, ITileData
{
    public GameObject dataPrefab;

    public GoalType goalType;

    /// <summary>
    /// The sprite that stands for this asset, e.g. as a goal icon.
    /// </summary>
    public abstract Sprite Sprite { get; }
}
