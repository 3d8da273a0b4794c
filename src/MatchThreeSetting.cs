/*
 * Tunable match-three timings, flip limits, masks and layout values, together with the current
 * LevelData that board geometry is computed from. Column, Row and every position method read
 * levelData, so it must be assigned before they are called. Positions are offsets from
 * GetInitPosition, which centres the board horizontally on centerPosition and lifts it by half its
 * height. Depth comes from GetZGap, so positions at lower indices sit at larger z.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;

[Serializable]
public class MatchThreeSetting {
    [Header("Tile Settings")]
    public float tileSpeed = 2f;

    [Header("Flip Mechanic Settings")]
    public int minFlip = 1;
    public int maxFlip = 5;

    [Header("Game Effect Setting")]
    public float explodeDelay = .1f;
    [Range(0, 1)]
    public float bonusExplosionLevelTwoPercentage = 0.3f;
    public float spawnBonusExplosionDelay = .25f;
    
    [Header("Reshuffle Setting")]
    public float reshuffleInitialDelay = 0.5f;
    public float reshuffleAdditionDelay = 0.5f;
    public float reshuffleShrinkAnimationDuration = 0.1f;
    public float reshuffleShrinkDelay = 0.1f;

    [Header("Tile Gather Setting")]
    public float gatherAnimationInitalDelay = .2f;
    public float gatherAnimationDuration = .3f;

    [Header("Sugar Rush Setting")]
    public float sugarRushExplodeDelay = 0.05f;

    [Header("General Setting")]
    public int minGoalLeftShowAlmostThere = 3;
    public float ruleLimitDelay = 0.3f;
    public float ruleLimitMoveSpeed = 1;
    public int ruleLimitToShowRemainingMoveUI = 5;
    public float remainingMoveShowDelay = 2f;

    [Header("Play On Setting")]
    /// <summary>
    /// The play-on offers of a level in order, handed to the bookkeeping when the level starts.
    /// </summary>
    public PlayOnData[] playOn;

    /// <summary>
    /// Hidden from the inspector and read by Column, Row and every position method.
    /// </summary>
    [HideInInspector]
    public LevelData levelData;

    public LayerMask tileLayerMask;
    public LayerMask gridMask;
    public LayerMask blockerMask;

    public Vector2 centerPosition;
    public Vector2 tileGap;
    public Vector2 zGap;

    public MechanicType mechanicType;

    [Header("Hammer Setting")]
    public int minimalHammerSuggestion = 3;

    [Header("Explosion Force")]
    public float maxExplosionForceMagnitude = .5f;

    public float forceExplosionAnimationDuration = .1f;
    public float forceExplosionAnimationDelay = .05f;

    public bool mustFlipToMax;

    public List<FlipPair> flipPairs;

    public GameObject explosionRadiusPrefab;

    public int Column {
        get {
            return levelData.Column;
        }
    }

    public int Row {
        get {
            return levelData.Row;
        }
    }

    public void SetLevelData(LevelData levelData) {
        this.levelData = levelData;
    }

    /// <summary>
    /// Column count 5, gap.x 1 and centre x 0 give an x of -2, so columns land at -2 through 2. The
    /// y offset uses the absolute value, so it is added whatever the sign of gap.y.
    /// </summary>
    public Vector2 GetInitPosition() {
        Vector2 temp = Vector2.one;
        temp.x = centerPosition.x - (tileGap.x * (levelData.Column - 1)) / 2f;
		temp.y = centerPosition.y + Mathf.Abs((tileGap.y * (levelData.Row - 1)) / 2f);
		return temp;
    }

    public Vector2 GetSpawnPosition(int column, int row) {
        Vector2 temp = GetInitPosition();
        temp.x = temp.x + (tileGap.x * column);
        // The offset counts from the row count, not from zero. With 8 rows and gap.y 1, row 0
        // spawns 8 below the initial y and row 8 spawns at it.
        temp.y = temp.y - (tileGap.y * (levelData.Row - row));
        return temp;
    }

    public float GetZGap(int column, int row) {
        // With 5 columns and 5 rows and zGap (0.1, 0.1), cell (0,0) gets 1.0 and cell (4,4) gets
        // 0.2.
        return (((levelData.Column - column) * zGap.x) + ((levelData.Row - row) * zGap.y)); // this is per tile height level
    }

    public Vector3 GetTilePosition(int column, int row) {
        return (Vector3)(GetInitPosition()) + new Vector3(tileGap.x * column, tileGap.y * row, GetZGap(column, row));
    }

	/// <summary>
	/// This adds half of the extra span so a multi-cell tile is centred on its cells: width 3
	/// shifts right by one gap. Depth still comes from the anchor cell.
	/// </summary>
	public Vector3 GetTilePosition(int column, int row, int width, int height) {
		return (Vector3)(GetInitPosition()) + new Vector3(tileGap.x * column, tileGap.y * row, GetZGap(column, row)) +
			new Vector3(tileGap.x * (width-1)/2f, tileGap.y * (height-1)/2f, 0);
	}

	/// <summary>
	/// Unlike GetTilePosition, this gives no depth and takes fractional cells.
	/// </summary>
	public Vector2 GetFloatTilePosition(float column, float row) {
		return GetInitPosition() + new Vector2(tileGap.x * column, tileGap.y * row);
	}

    public Vector2 GetTileGrid(Vector2 position) {
        Vector2 initPos = GetInitPosition();
        // Each offset is divided by the gap and then truncated to int, so an offset of 1.7 with gap
        // 0.5 gives 3.
        return new Vector2((int)((position.x - initPos.x) / tileGap.x), (int)((position.y - initPos.y) / tileGap.y));
    }

    /// <summary>
    /// Asks each flip pair in list order and returns the first non-null answer. It returns null
    /// when none answer or the list is empty.
    /// </summary>
    public TileData GetFlipPair(TileData tileData) {
        int count = flipPairs.Count;
        TileData temp = null;
        for (int i = 0; i < count; i++) {
            temp = flipPairs[i].GetFlipPair(tileData);
            if (temp != null) {
                break;
            }
        }
        return temp;
    }
}
