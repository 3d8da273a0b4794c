/*
 * Builds the match-three board for a level in one fixed order: static tile helpers are reset, grid
 * cells come from the level's per-cell properties, then cell decorations, borders, tile pools,
 * tiles, special entities, a pass that re-rolls tiles until the opening board has a move and no
 * ready-made match, end-turn effect collection, and explosion pools. Later steps read what earlier
 * ones built. Pool sizes depend on the movable cells in the grid, and tiles are placed into cells
 * that already exist. The solvability pass and the end-turn scan walk the finished board. Results
 * are shared through the injected board list, the board pool and the running system's flag.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public enum GridInitType
{
    BoardIndex,
    ExplosionIndex
}

[Serializable]
public class MatchThreeBoardIniatorSystem : BaseSystem
{
    [Inject] private DiContainer _container;
    [Inject] private LevelData _newLevelData;
    [Inject] private MatchThreeAssets _matchThreeAsset;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private MatchThreeBoard grids;
    [Inject] private BoardPool boardPool;
    [Inject] private MatchThreeBoardBorderIniatorSystem matchThreeBoardBorderIniatorSystem;
    [Inject] private MatchThreeRunningSystem matchThreeRunningSystem;
    [Inject] private SolutionCheckerSystem solutionCheckerSystem;
    [Inject] MatchThreeExplosionPoolIniator matchThreeExplosionPoolIniator;
    [Inject] private ReshuffleSystem reshuffleSystem;
    [Inject(Id = "DynamicPoolTile")] protected DynamicPoolManager _dynamicPoolTileManager;

    /// <summary>
    /// Parent for every instantiated grid cell, looked up by scene object name at the start of each
    /// execution.
    /// </summary>
    private Transform gridContainer;
    private Transform specialContainer;

    protected override void ExecuteSystem()
    {
        // The scene must hold an active object named Tiles; GameObject.Find returns null
        // otherwise, and reading transform then throws.
        gridContainer = GameObject.Find("Tiles").transform;
        InitAllStaticTiles();
        InitGrids();
        InitGridDecorators();
        matchThreeBoardBorderIniatorSystem.Execute();
        // Pools are sized from the movable cells counted on the grids built above, and InitTiles
        // spawns from these pools, so this call must sit between the two.
        InitPoolTile();
        InitTiles();
        InitSpecials();
        // Runs only after tiles and specials are placed, because it checks for moves and matches
        // on the live board.
        GenerateSolvableInit();
        // The end-turn scan comes after every tile, decoration and special entity exists, so
        // nothing is missed.
        InitSpecialEndTurn();
        matchThreeExplosionPoolIniator.Execute();
    }

    void InitAllStaticTiles()
    {
        ExplosionRadius.Init();
        FlyingBombRocket.InitRocketTarget();
        ChocolateTile.Init();
        TileProducerEntityBehaviour.Init();
        Hoppler.Init();
    }

    /// <summary>
    /// Fills grids so that grids[i][j] matches TilePropertiesArray[i, j]. The outer loop appends
    /// one list per column and the inner loop adds that column's cells by row. Cells are created
    /// through the DI container so their injected fields are filled.
    /// </summary>
    void InitGrids()
    {
        int currentColumn = _newLevelData.Column;
        int currentRow = _newLevelData.Row;
        for (int i = 0; i < currentColumn; i++)
        {
            grids.Add(new List<GridTile>());
            for (int j = 0; j < currentRow; j++)
            {
                GridEntityData gridEntityData = _newLevelData.TilePropertiesArray[i, j].GridEntityData;
                var gridPrefab = gridEntityData.GridData.dataPrefab;
                GridTile gridTile = _container.InstantiatePrefab(gridPrefab, gridContainer).GetComponent<GridTile>();

                if (_newLevelData.TilePropertiesArray[i, j].IsSpawner)
                {
                    // Spawner cells are registered with the board pool before their entity data
                    // and coordinates are set.
                    boardPool.SetSpawnerOnGrid<TileSpawner>(gridTile);
                }

                gridTile.SetEntityData(gridEntityData);
                gridTile.SetCoordinate(i, j);
                gridTile.SetGridData(gridEntityData.GridData);
                grids[i].Add(gridTile);
            }
        }
    }

    /// <summary>
    /// Cell decorations are parented under their cell's transform and added in level-data order.
    /// Every grids[i][j] must already exist, so InitGrids has to run first.
    /// </summary>
    void InitGridDecorators()
    {
        int column = _newLevelData.Column;
        int row = _newLevelData.Row;
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                var decors = _newLevelData.TilePropertiesArray[i, j].GridDecorationDatas;
                var decorCount = decors.Count;
                for (int k = 0; k < decorCount; k++)
                {
                    GridDecoration decor = _container.InstantiatePrefab(decors[k].entityData.dataPrefab, grids[i][j].transform).GetComponent<GridDecoration>();
                    decor.SetGrid(grids[i][j]);
                    decor.SetGridDecorationEntityData(decors[k]);
                    grids[i][j].AddGridDecoration(decor);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the board pool's per-type tile tally by adding one for each cell that reports a
    /// tile, using that tile's TileData. InitTiles calls it after placement and after resetting the
    /// counts.
    /// </summary>
    void CountLimitTile()
    {
        int column = _newLevelData.Column;
        int row = _newLevelData.Row;
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                if (grids[i][j].HasTile())
                {
                    TileData data = (TileData)grids[i][j].tile.entityBehaviourData.entityData;
                    boardPool.AddTileOnBoardCount(data, 1);
                }
            }
        }
    }

    /// <summary>
    /// Repairs the opening board. It needs at least one move (TAP: a best tile exists, SWAP: a best
    /// swap exists) and no match already present. Each pass breaks existing matches by re-rolling
    /// random cells, rebuilds the swap candidates, and tries up to three magic swaps if no move
    /// exists, then checks again. After ten passes it gives up, logs an error and leaves the board
    /// as it is.
    /// </summary>
    private void GenerateSolvableInit()
    {
        bool hasSolution = false;
        SolutionList theMatch = solutionCheckerSystem.GetAllMatch();
        bool hasMatch = theMatch.Count > 0;
        // If the mechanic is neither TAP nor SWAP, hasSolution stays false in every check, so the
        // loop below runs all ten passes and ends with the error log.
        if (_matchThreeSetting.mechanicType == MechanicType.TAP)
        {
            hasSolution = solutionCheckerSystem.GetBestTile() != null;
        }
        else if (_matchThreeSetting.mechanicType == MechanicType.SWAP)
        {
            hasSolution = solutionCheckerSystem.GetBestSwapTile(false) != null;
        }

        if (!hasSolution || hasMatch)
        {
            #region PreReinit
            List<Tile> reshuffleCandidate = new List<Tile>();
            List<SwapTilePairList> pairCandidates = new List<SwapTilePairList>();
            reshuffleCandidate.Clear();
            pairCandidates.Clear();
            // Candidates are tiles on random cells whose HasReshuffleSwap returns a pair list
            // whose three listed cells are also random, so a reshuffle never moves a fixed tile.
            // The two lists stay index-aligned because ReshuffleMagicSwap returns one index that
            // is removed from both.
            grids.ExecuteActionOnAllGrid((grid) =>
            {
                if (_newLevelData.TilePropertiesArray[grid.column, grid.row].IsRandom && grid.HasTile())
                {
                    SwapTilePairList swapPair = grid.tile.HasReshuffleSwap();
                    if (swapPair != null)
                    {
                        bool randomTile1 = _newLevelData.TilePropertiesArray[swapPair[0].tile1.column, swapPair[0].tile1.row].IsRandom;
                        bool randomTile2 = _newLevelData.TilePropertiesArray[swapPair[1].tile1.column, swapPair[1].tile1.row].IsRandom;
                        bool randomTile3 = _newLevelData.TilePropertiesArray[swapPair[2].tile1.column, swapPair[2].tile1.row].IsRandom;
                        if (randomTile1 && randomTile2 && randomTile3)
                        {
                            reshuffleCandidate.Add(grid.tile);
                            pairCandidates.Add(swapPair);
                        }
                    }
                }
            });
            #endregion PreReinit

            // Upper bound on repair passes, so an unfixable level cannot loop forever.
            int failedReinit = 10;
            int totalFailed = 0;

            // At most three magic-swap attempts are made per pass.
            int destroyTileCountLimit = 3;
            while (!hasSolution || hasMatch)
            {
                if (hasMatch)
                {
                    Debug.Log("ReInit Tiles Has Match");
                    int matchCount = theMatch.Count;
                    for (int i = 0; i < matchCount; i++)
                    {
                        int tileCount = theMatch[i].Count;
                        // Leaves two tiles of each match and re-rolls the rest: a match of 5
                        // re-rolls 3 cells and a match of 3 re-rolls 1. Only random cells are
                        // re-rolled, so a match with fixed cells may change fewer tiles.
                        int destroyCount = tileCount - 2;
                        if (destroyCount > 0)
                        {
                            for (int j = 0; j < tileCount; j++)
                            {
                                int column = theMatch[i][j].column;
                                int row = theMatch[i][j].row;
                                if (_newLevelData.TilePropertiesArray[column, row].IsRandom)
                                {
                                    List<TileData> excludedData = new List<TileData>();
                                    excludedData.Add(theMatch[i][j].tileData);
                                    theMatch[i][j].ReRandomTileData();
                                    destroyCount--;
                                    if (destroyCount <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    #region PreReinit
                    // Candidates are rebuilt because the re-rolled tiles change which reshuffle
                    // swaps exist.
                    reshuffleCandidate.Clear();
                    pairCandidates.Clear();
                    grids.ExecuteActionOnAllGrid((grid) =>
                    {
                        if (_newLevelData.TilePropertiesArray[grid.column, grid.row].IsRandom && grid.HasTile())
                        {
                            SwapTilePairList swapPair = grid.tile.HasReshuffleSwap();
                            if (swapPair != null)
                            {
                                bool randomTile1 = _newLevelData.TilePropertiesArray[swapPair[0].tile1.column, swapPair[0].tile1.row].IsRandom;
                                bool randomTile2 = _newLevelData.TilePropertiesArray[swapPair[1].tile1.column, swapPair[1].tile1.row].IsRandom;
                                bool randomTile3 = _newLevelData.TilePropertiesArray[swapPair[2].tile1.column, swapPair[2].tile1.row].IsRandom;
                                if (randomTile1 && randomTile2 && randomTile3)
                                {
                                    reshuffleCandidate.Add(grid.tile);
                                    pairCandidates.Add(swapPair);
                                }
                            }
                        }
                    });
                    #endregion PreReinit
                }

                // Moves are checked again after breaking matches, since re-rolled tiles can create
                // or remove moves.
                if (_matchThreeSetting.mechanicType == MechanicType.TAP)
                {
                    hasSolution = solutionCheckerSystem.GetBestTile() != null;
                }
                else if (_matchThreeSetting.mechanicType == MechanicType.SWAP)
                {
                    hasSolution = solutionCheckerSystem.GetBestSwapTile(false) != null;
                }

                if (!hasSolution)
                {
                    Debug.Log("ReInit Tiles No Solution");
                    for (int i = 0; i < destroyTileCountLimit; i++)
                    {
                        // Each successful swap returns the candidate index it used, and that entry
                        // is dropped from both lists so it is not reused. A result of -1 leaves
                        // the lists unchanged.
                        int removedIndex = reshuffleSystem.ReshuffleMagicSwap(reshuffleCandidate, pairCandidates);
                        if (removedIndex != -1)
                        {
                            reshuffleCandidate.RemoveAt(removedIndex);
                            pairCandidates.RemoveAt(removedIndex);
                        }
                    }
                }

                // Moves and matches are both re-read after the swaps, so the loop condition
                // reflects the board after both repair steps.
                if (_matchThreeSetting.mechanicType == MechanicType.TAP)
                {
                    hasSolution = solutionCheckerSystem.GetBestTile() != null;
                }
                else if (_matchThreeSetting.mechanicType == MechanicType.SWAP)
                {
                    hasSolution = solutionCheckerSystem.GetBestSwapTile(false) != null;
                }

                theMatch = solutionCheckerSystem.GetAllMatch();
                hasMatch = theMatch.Count > 0;

                totalFailed++;
                // The cap counts passes, not failures: the tenth pass always exits, and the error
                // is logged only if the board is still unsolved or still holds a match.
                if (totalFailed >= failedReinit)
                {
                    if (!hasSolution || hasMatch)
                    {
                        Debug.LogError("SOLLERIO ERROR : Reinit Failed. Level Not Valid. No Solution");
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sizes one tile pool per random tile type by splitting the movable cells evenly and rounding
    /// up. For example, 50 movable cells and 4 types give ceil(12.5) = 13 per type. A type whose
    /// Limit is -1 gets that share, while any other type gets exactly its Limit. Each explosive
    /// prefab gets the same share.
    /// </summary>
    void InitPoolTile()
    {
        int fillable = 0;
        grids.ExecuteActionOnAllGrid((obj) =>
        {
            if (obj.IsMoveAble(true))
            {
                fillable++;
            }
        });
        int ttpCount = _newLevelData.RandomTilesList.Count;
        int counts = (int)Mathf.Ceil((float)fillable / ttpCount);
        for (int i = 0; i < ttpCount; i++)
        {
            if (_newLevelData.RandomTilesList[i].Limit == -1)
            {
                _dynamicPoolTileManager.AddNewPool(_newLevelData.RandomTilesList[i].TileData.dataPrefab, counts);
            }
            else
            {
                _dynamicPoolTileManager.AddNewPool(_newLevelData.RandomTilesList[i].TileData.dataPrefab, _newLevelData.RandomTilesList[i].Limit);
            }
        }

        int explosivesCount = _matchThreeAsset.explosives.Count;
        for (int i = 0; i < explosivesCount; i++)
        {
            _dynamicPoolTileManager.AddNewPool(_matchThreeAsset.explosives[i].dataPrefab, counts);
        }
    }

    /// <summary>
    /// Places tiles from level data. With isInit true, tiles are spawned from the pools and
    /// decorations are instantiated. With false, tiles already in the cells are reused and their
    /// decorations refreshed. Counters are reset first, and expectedTileCount is rebuilt so the
    /// running system can compare it with the number of settled tiles.
    /// </summary>
    void InitTiles(bool isInit = true)
    {
        boardPool.expectedTileCount = 0;
        boardPool.ResetTileCount();
        int column = _newLevelData.Column;
        int row = _newLevelData.Row;
        for (int i = 0; i < column; i++)
        {
            for (int j = 0; j < row; j++)
            {
                TileEntityData entityData = _newLevelData.TilePropertiesArray[i, j].TileEntityData;
                TileData data = (TileData)entityData.entityData;
                List<TileDecorationEntityData> tileDecorationDatas = _newLevelData.TilePropertiesArray[i, j].TileDecorationDatas;
                if (data.Equals(_matchThreeAsset.noneTileData))
                {
                    // The cell holds a tile whose origin coordinate is elsewhere, meaning it is
                    // covered by a larger tile placed from another cell, so it is left alone.
                    if (grids[i][j].HasTile() && (grids[i][j].tile.column != i || grids[i][j].tile.row != j))
                    {
                        continue;
                    }
                    // A cell with no coloured tile but with tile decorations still gets a blank
                    // tile to carry them, and it counts toward expectedTileCount.
                    if (tileDecorationDatas.Count > 0)
                    {
                        Tile tile = null;

                        if (isInit)
                        {
                            tile = _dynamicPoolTileManager.SpawnObject(_matchThreeAsset.tilePrefab, Vector3.one).GetComponent<Tile>();
                        }
                        else
                        {
                            tile = grids[i][j].tile;
                        }

                        tile.SetTileEntityData(entityData, false);
                        tile.SetTileData(_matchThreeAsset.noneTileData, false);
                        boardPool.expectedTileCount++;
                        tile.SetCoordinate(i, j, true);
                        grids[i][j].AssignTile(tile);
                        {
                            if (isInit)
                            {
                                for (int k = tileDecorationDatas.Count, l = 0; l < k; l++)
                                {
                                    TileDecoration decoration = _container.InstantiatePrefab(tileDecorationDatas[l].TileDecorationData.dataPrefab, tile.transform).GetComponent<TileDecoration>();
                                    tile.AddDecoration(decoration, tileDecorationDatas[l]);
                                }
                            }
                            else
                            {
                                tile.RefreshDecoration();
                            }
                        }
                    }
                    else if (!grids[i][j].HasTile())
                    {
                        // Cells with neither a tile nor decorations are marked numb.
                        grids[i][j].SetNumb(true, true);
                    }
                }
                else
                {
                    // A random cell chooses a colour that would not complete a line of three on
                    // placement. Left and below are read from tiles already placed, because cells
                    // fill column by column, bottom-up within each column. Right and above are
                    // read from level data and count only when both cells are fixed. Example: if
                    // (i-2, j) and (i-1, j) are both red, red is excluded.
                    if (_newLevelData.TilePropertiesArray[i, j].IsRandom)
                    {
                        List<TileData> excludedData = new List<TileData>();

                        if (i > 1)
                        {
                            GridTile leftLeftTile = grids[i - 2][j];
                            GridTile leftTile = grids[i - 1][j];
                            if (leftLeftTile.HasTile() && leftTile.HasTile() &&
                                leftLeftTile.tile.tileData.Equals(leftTile.tile.tileData))
                            {
                                excludedData.Add(leftLeftTile.tile.tileData);
                            }
                        }
                        if (j > 1)
                        {
                            GridTile downDownTile = grids[i][j - 2];
                            GridTile downTile = grids[i][j - 1];
                            if (downDownTile.HasTile() && downTile.HasTile() &&
                                downDownTile.tile.tileData.Equals(downTile.tile.tileData))
                            {
                                excludedData.Add(downDownTile.tile.tileData);
                            }
                        }
                        if (i < _newLevelData.Column - 2)
                        {
                            TileProperties rightRightTile = _newLevelData.TilePropertiesArray[i + 2, j];
                            TileProperties rightTile = _newLevelData.TilePropertiesArray[i + 1, j];
                            if (!rightRightTile.IsRandom && !rightTile.IsRandom &&
                                rightRightTile.TileData.Equals(rightTile.TileData))
                            {
                                excludedData.Add(rightRightTile.TileData);
                            }
                        }
                        if (j < _newLevelData.Row - 2)
                        {
                            TileProperties upUpTile = _newLevelData.TilePropertiesArray[i, j + 2];
                            TileProperties upTile = _newLevelData.TilePropertiesArray[i, j + 1];
                            if (!upUpTile.IsRandom && !upTile.IsRandom && upUpTile.TileData.Equals(upTile.TileData))
                            {
                                excludedData.Add(upUpTile.TileData);
                            }
                        }

                        //diagonal
                        // -- -1 row
                        // 1- -1 column
                        if (i > 1 && j > 1)
                        {
                            GridTile leftTile = grids[i - 1][j];
                            GridTile downTile = grids[i][j - 1];
                            GridTile leftDownTile = grids[i - 1][j - 1];
                            if (leftTile.HasTile() && downTile.HasTile() && leftDownTile.HasTile() &&
                                leftTile.tile.tileData.Equals(downTile.tile.tileData) &&
                                leftTile.tile.tileData.Equals(leftDownTile.tile.tileData))
                            {
                                excludedData.Add(leftTile.tile.tileData);
                            }
                        }

                        // -+ +1 row
                        // 1- -1 column
                        if (i < _newLevelData.Column - 2 && j < _newLevelData.Row - 2)
                        {
                            TileProperties rightTile = _newLevelData.TilePropertiesArray[i + 1, j];
                            TileProperties upTile = _newLevelData.TilePropertiesArray[i, j + 1];
                            TileProperties rightUpTile = _newLevelData.TilePropertiesArray[i + 1, j + 1];
                            if (!rightTile.IsRandom && !upTile.IsRandom && !rightUpTile.IsRandom &&
                                rightTile.TileData.Equals(upTile.TileData) && rightTile.TileData.Equals(rightUpTile.TileData))
                            {
                                excludedData.Add(rightTile.TileData);
                            }
                        }

                        // Draws a random tile type from the level's list, skipping the excluded
                        // ones.
                        data = _newLevelData.GetRandomTileData(true, excludedData);
                    }
                    Tile tile2 = null;

                    //Check if entityData not equal to tileEntityData
                    Type dataType = Type.GetType(data.desiredEntityClass);
                    if (!entityData.GetType().Equals(dataType))
                    {
                        entityData = (TileEntityData)Activator.CreateInstance(dataType);
                        entityData.Init(data);
                    }

                    if (isInit)
                    {
                        tile2 = _dynamicPoolTileManager.SpawnObject(data.dataPrefab, Vector3.one).GetComponent<Tile>();
                    }
                    else
                    {
                        tile2 = grids[i][j].tile;
                        // On re-init the existing tile is kept when its prefab already matches.
                        // Otherwise it is despawned and a tile of the new prefab is spawned in its
                        // place.
                        if (tile2 != null && !tile2.entityBehaviourData.entityData.dataPrefab.Equals(data.dataPrefab))
                        {
                            tile2.DespawnTileOnly();
                            tile2 = _dynamicPoolTileManager.SpawnObject(data.dataPrefab, Vector3.one).GetComponent<Tile>();
                        }
                    }
                    tile2.SetTileEntityData(entityData, false);
                    tile2.SetTileData(data, false);
                    tile2.SetCoordinate(i, j, true);
                    // A tile covers width × height cells starting at (i, j) and extending toward
                    // higher columns and rows. Every covered cell points to it and adds one to
                    // expectedTileCount, so a 2×2 tile adds 4.
                    for (int k = i; k < i + entityData.width; k++)
                    {
                        for (int l = j; l < j + entityData.height; l++)
                        {
                            grids[k][l].SetTile(tile2);
                            grids[k][l].AssignTile(tile2);
                            boardPool.expectedTileCount++;
                        }
                    }

                    // Decorations are instantiated only on first placement, because reused tiles
                    // keep theirs.
                    if (isInit)
                    {
                        int decorCount = tileDecorationDatas.Count;
                        if (decorCount > 0)
                        {
                            for (int k = 0; k < decorCount; k++)
                            {
                                TileDecoration decor = _container.InstantiatePrefab(tileDecorationDatas[k].TileDecorationData.dataPrefab, tile2.transform).GetComponent<TileDecoration>();
                                tile2.AddDecoration(decor, tileDecorationDatas[k]);
                            }
                        }
                    }
                }
            }
        }
        CountLimitTile();
    }

    /// <summary>
    /// Creates a new Special Tiles root and instantiates every special entity from the level under
    /// it through the DI container. The board pool's specialTiles list is replaced with a new list
    /// of the created entities.
    /// </summary>
    private void InitSpecials()
    {
        boardPool.specialTiles = new List<EntityBehaviour>();
        int count = _newLevelData.specialEntities.Count;
        specialContainer = new GameObject("Special Tiles").transform;
        for (int i = 0; i < count; i++)
        {
            EntityBehaviour specialTile = _container.InstantiatePrefab(_newLevelData.specialEntities[i].entityData.dataPrefab, specialContainer).GetComponent<EntityBehaviour>();
            specialTile.SetEntityData(_newLevelData.specialEntities[i]);
            boardPool.specialTiles.Add(specialTile);
        }
    }

    /// <summary>
    /// Init Special End Turn to BoardPool
    /// </summary>
    private void InitSpecialEndTurn()
    {
        // Scans each cell in this order: the cell itself, its tile, that tile's decorations, then
        // the cell decorations. Special tiles are scanned last. Anything implementing
        // ISpecialEndTurn is added, and the list is replaced on each call.
        boardPool.specialEndTurns = new List<ISpecialEndTurn>();
        int row = grids.Count;
        for (int i = 0; i < row; i++)
        {
            int col = grids[i].Count;
            List<GridTile> gridsR = grids[i];
            for (int j = 0; j < col; j++)
            {
                if (gridsR[j] is ISpecialEndTurn)
                {
                    boardPool.specialEndTurns.Add((ISpecialEndTurn)gridsR[j]);
                }
                if (gridsR[j].HasTile())
                {
                    if (gridsR[j].tile is ISpecialEndTurn)
                    {
                        boardPool.specialEndTurns.Add((ISpecialEndTurn)gridsR[j].tile);
                    }
                    int tileDecoCount = gridsR[j].tile.tileDecorations.Count;
                    for (int k = 0; k < tileDecoCount; k++)
                    {
                        if (gridsR[j].tile.tileDecorations[k] is ISpecialEndTurn)
                        {
                            boardPool.specialEndTurns.Add((ISpecialEndTurn)gridsR[j].tile.tileDecorations[k]);
                        }
                    }
                }
                for (int k = 0, kLen = gridsR[j].gridDecorationList.Count; k < kLen; k++)
                {
                    if (gridsR[j].gridDecorationList[k] is ISpecialEndTurn)
                    {
                        boardPool.specialEndTurns.Add((ISpecialEndTurn)gridsR[j].gridDecorationList[k]);
                    }
                }
            }
        }

        int tileCount = boardPool.specialTiles.Count;
        for (int i = 0; i < tileCount; i++)
        {
            if (boardPool.specialTiles[i] is ISpecialEndTurn)
            {
                boardPool.specialEndTurns.Add((ISpecialEndTurn)boardPool.specialTiles[i]);
            }
        }
        // The running system reads this flag to decide whether a turn end must first run these
        // effects.
        matchThreeRunningSystem.hasSpecialEndTurn = boardPool.specialEndTurns.Count > 0;
    }
}
