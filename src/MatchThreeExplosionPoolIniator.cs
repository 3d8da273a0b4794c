/*
 * Fills the shared explosion pool before play, so effects need not be created mid-game. Pools for
 * the level's random tiles are sized from the number of fillable grid cells. Every explosive's
 * match and radius effects get fixed-size pools. It then counts each explosion prefab used by the
 * tiles and decorations on the board and adds one pool per distinct prefab, sized to that count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

[Serializable]
public class MatchThreeExplosionPoolIniator : BaseSystem
{
    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;

    [Inject] private LevelData _levelData;
    [Inject] private MatchThreeBoard _matchThreeBoard;
    [Inject] private MatchThreeAssets _matchThreeAssets;

    /// <summary>
    /// Maps each explosion prefab to how many board objects may use it; the dictionary is rebuilt
    /// on every InitPool run.
    /// </summary>
    Dictionary<GameObject, int> optimizedExplosionCount;

    protected override void ExecuteSystem()
    {
        InitPool();
    }

    private void InitPool()
    {
        optimizedExplosionCount = new Dictionary<GameObject, int>();

        //Random Tile Initial
        int fillableTile = 0;
        // Counts the grid cells for which IsMoveAble(true) holds; this count sizes the random-tile
        // effect pools.
        _matchThreeBoard.ExecuteActionOnAllGrid(obj =>
        {
            if (obj.IsMoveAble(true))
                fillableTile++;
        });

        if (fillableTile > 0)
        {
            var countTile = _levelData.RandomTilesList.Count;
            // Integer division spreads the cells evenly over the random tile types: 40 cells and 6
            // types give 6 each, and with more types than cells the result is 0.
            var moveableCount = (fillableTile / countTile);
            for (int i = 0; i < countTile; i++)
            {
                //This for soft limit
                if(_levelData.RandomTilesList[i].Limit == -1)
                {
                    _dynamicPoolManager.AddNewPool(_levelData.RandomTilesList[i].TileData.matchExplosionPrefab, moveableCount, PoolExpandMethods.DOUBLE);
                }
                else
                {
                    // With a set limit, the pool starts at that limit and grows one instance at a
                    // time instead of doubling.
                    _dynamicPoolManager.AddNewPool(_levelData.RandomTilesList[i].TileData.matchExplosionPrefab, _levelData.RandomTilesList[i].Limit, PoolExpandMethods.ONE_AT_A_TIME);
                }
            }
        }

        //Explosive spawning
        var sizeExplosive = _matchThreeAssets.explosives.Count;
        // Each explosive gets 8 match-effect and 8 radius-effect instances up front, and these
        // pools double when they run out.
        var radiusExplosivePoolSize = 8;
        var explosivePoolSize = 8;
        for (int i = 0; i < sizeExplosive; i++)
        {
            _dynamicPoolManager.AddNewPool(_matchThreeAssets.explosives[i].matchExplosionPrefab, explosivePoolSize, PoolExpandMethods.DOUBLE);
            _dynamicPoolManager.AddNewPool(_matchThreeAssets.explosives[i].explosiveRadiusPrefab, radiusExplosivePoolSize, PoolExpandMethods.DOUBLE);
        }

        _matchThreeBoard.ExecuteActionOnAllTile(tile =>
        {
            AddOptimizedExplosionCount(tile.ExplosionEffectPrefab);
        });

        _matchThreeBoard.ExecuteActionOnAllGridDecoration(obj =>
        {
            List<GameObject> tempResult = obj.GetAllPossibleExplosionEffect();
            var possibleExplosionCount = tempResult.Count;

            for(int i = 0; i < possibleExplosionCount; i++)
            {
                AddOptimizedExplosionCount(tempResult[i]);
            }
        });

        _matchThreeBoard.ExecuteActionOnAllTileDecoration(obj =>
        {
            List<GameObject> tempResult = obj.GetAllPossibleExplosionEffect();
            var possibleExplosionCount = tempResult.Count;

            for (int i = 0; i < possibleExplosionCount; i++)
            {
                AddOptimizedExplosionCount(tempResult[i]);
            }
        });

        foreach (KeyValuePair<GameObject, int> kvp in optimizedExplosionCount)
        {
            _dynamicPoolManager.AddNewPool(kvp.Key, kvp.Value, PoolExpandMethods.ONE_AT_A_TIME);
        }
    }

    /// <summary>
    /// Adds num uses for a prefab and starts new keys at zero. Null prefabs are ignored, so objects
    /// without an effect add no pool.
    /// </summary>
    private void AddOptimizedExplosionCount(GameObject key, int num = 1)
    {
        if(key != null)
        {
            if (!optimizedExplosionCount.ContainsKey(key))
                optimizedExplosionCount.Add(key, 0);

            optimizedExplosionCount[key] = optimizedExplosionCount[key] + num;
        }
    }
}
