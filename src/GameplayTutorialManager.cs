using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Tutorial;

/// <summary>
/// The tutorials of a match-three level: the how-to-play pages for the entities it holds (opened by
/// themselves while one is new to the player), and the level's scripted steps shown over the board
/// until the tutorial part ends, after which hints and the HUD's tutorial-locked controls work. While a
/// swap step shows, only its two tiles can be picked, so only the scripted swap plays.
/// Pages are the EntitySpecificTutorialData assets of ENTITY_TUTORIAL_PATH; a level's steps are the
/// TutorialData assets of LEVEL_TUTORIAL_PATH + its name, in name order, played once.
/// </summary>
public class GameplayTutorialManager : IInitializable, IDisposable
{
    private const string ENTITY_TUTORIAL_PATH = "ScriptableObject/Entity Specific Tutorial Data";
    private const string LEVEL_TUTORIAL_PATH = "ScriptableObject/Tutorial Data/";

    [Inject] private DiContainer _container;
    [Inject] private LevelData _levelData;
    [Inject] private MatchThreeSpecialSetting _specialSetting;
    [Inject] private PlayerDataManager _playerDataManager;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private TutorialEndSignal _tutorialEndSignal;
    [Inject] private PlayerMoveSignal _playerMoveSignal;
    [Inject] private GameStateSignal _gameStateSignal;
    [Inject] private MatchThreeBoard _board;

    public List<EntitySpecificTutorialData> entitySpecficTutorialDataList = new List<EntitySpecificTutorialData>();

    private readonly Queue<TutorialData> levelTutorialSteps = new Queue<TutorialData>();
    private TutorialData currentStep;
    private bool stepMoveDone;

    /// <summary>
    /// Resolved from the container on every access: the overlay is a scene object.
    /// </summary>
    private CanvasTutorialStep _canvasTutorialStep
    {
        get { return _container.Resolve<CanvasTutorialStep>(); }
    }

    /// <summary>
    /// Sets the level's tutorial flags on the bookkeeping; the pages of new entities count as seen
    /// once the level opens them, which it does when it has no steps of its own.
    /// </summary>
    public void Initialize()
    {
        bookKeepingMatchThreeData.tutorialEnd = false;
        bookKeepingMatchThreeData.hasLevelTutorial = false;
        bookKeepingMatchThreeData.hasUnseenEntityTutorial = false;
        bookKeepingMatchThreeData.unseenTutorialIndex = -1;
        if (!_specialSetting.enableTutorial)
        {
            return;
        }

        HashSet<string> entities = GetLevelEntityNames();
        foreach (EntitySpecificTutorialData data in Resources.LoadAll<EntitySpecificTutorialData>(ENTITY_TUTORIAL_PATH))
        {
            if (data.expectedEntityData != null && entities.Contains(data.expectedEntityData.name))
            {
                entitySpecficTutorialDataList.Add(data);
            }
        }
        bookKeepingMatchThreeData.unseenTutorialIndex = entitySpecficTutorialDataList.FindIndex(data => !_playerDataManager.IsTutorialClear(data.name));
        bookKeepingMatchThreeData.hasUnseenEntityTutorial = bookKeepingMatchThreeData.unseenTutorialIndex != -1;

        if (!_playerDataManager.IsTutorialClear(_levelData.LevelName))
        {
            foreach (TutorialData step in Resources.LoadAll<TutorialData>(LEVEL_TUTORIAL_PATH + _levelData.LevelName))
            {
                levelTutorialSteps.Enqueue(step);
            }
        }
        bookKeepingMatchThreeData.hasLevelTutorial = levelTutorialSteps.Count > 0;

        if (bookKeepingMatchThreeData.hasUnseenEntityTutorial && !bookKeepingMatchThreeData.hasLevelTutorial)
        {
            entitySpecficTutorialDataList.ForEach(data => _playerDataManager.ClearTutorial(data.name));
        }

        _playerMoveSignal.Listen(HandlePlayerMove);
        _gameStateSignal.Listen(HandleGameStateChanged);
    }

    public void Dispose()
    {
        _playerMoveSignal.Unlisten(HandlePlayerMove);
        _gameStateSignal.Unlisten(HandleGameStateChanged);
    }

    /// <summary>
    /// Called when play starts, when the player goes on from a tutorial step, and when the board has
    /// settled after a step's swap: shows the level's next step, passing over a swap step whose swap no
    /// longer plays. With none left (or none at all) the tutorial part ends; a level's steps are then
    /// saved as done.
    /// </summary>
    public void ShowingTutorial()
    {
        if (bookKeepingMatchThreeData.tutorialEnd)
        {
            return;
        }

        stepMoveDone = false;
        while (levelTutorialSteps.Count > 0)
        {
            currentStep = levelTutorialSteps.Dequeue();
            if (IsSwapLocked && !IsSwapPlayable((SwapTutorialData)currentStep))
            {
                continue;
            }
            _canvasTutorialStep.SetTutorial(currentStep);
            _board.ExecuteActionOnAllTile(tile => tile.SetSelectable(!IsSwapLocked));
            if (IsSwapLocked)
            {
                SwapTutorialData swapStep = (SwapTutorialData)currentStep;
                _board[(int)swapStep.swapTile1.x][(int)swapStep.swapTile1.y].tile.SetSelectable(true);
                _board[(int)swapStep.swapTile2.x][(int)swapStep.swapTile2.y].tile.SetSelectable(true);
            }
            return;
        }

        if (bookKeepingMatchThreeData.hasLevelTutorial)
        {
            _canvasTutorialStep.HideTutorial();
            _playerDataManager.ClearTutorial(_levelData.LevelName);
        }
        bookKeepingMatchThreeData.tutorialEnd = true;
        _tutorialEndSignal.Fire();
    }

    /// <summary>
    /// Whether the step's swap still plays on the board as it stands (a bomb in it, or a line that either
    /// tile makes in the other's cell): an earlier step's cascade may have changed its tiles.
    /// </summary>
    private bool IsSwapPlayable(SwapTutorialData swapStep)
    {
        Tile tile1 = _board[(int)swapStep.swapTile1.x][(int)swapStep.swapTile1.y].tile;
        Tile tile2 = _board[(int)swapStep.swapTile2.x][(int)swapStep.swapTile2.y].tile;
        return tile1.IsExplosive || tile2.IsExplosive || MakesLineIn(tile1, tile2) || MakesLineIn(tile2, tile1);
    }

    private static bool MakesLineIn(Tile tile, Tile other)
    {
        Solution line = tile.GetSwapSolutionForDirection(tile.GetNeighbourDirection(other));
        return line != null && line.Count > 0;
    }

    /// <summary>
    /// A swap step waits for its swap: the only one its tiles allow.
    /// </summary>
    private bool IsSwapLocked
    {
        get
        {
            SwapTutorialData swapStep = currentStep as SwapTutorialData;
            return !bookKeepingMatchThreeData.tutorialEnd && !stepMoveDone && swapStep != null && swapStep.useSwap;
        }
    }

    /// <summary>
    /// The player's move does a swap step: its masks go and every tile can be picked again while the
    /// board plays the move out.
    /// </summary>
    private void HandlePlayerMove(bool useTurn)
    {
        if (IsSwapLocked)
        {
            stepMoveDone = true;
            _canvasTutorialStep.HideTutorial();
            _board.ExecuteActionOnAllTile(tile => tile.SetSelectable(true));
        }
    }

    private void HandleGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.ON_PLAYER_CHOOSE && stepMoveDone)
        {
            ShowingTutorial();
        }
    }

    /// <summary>
    /// The names of the assets on the level's board (tiles, cells, their decorations) and of its
    /// special entities.
    /// </summary>
    private HashSet<string> GetLevelEntityNames()
    {
        var names = new HashSet<string>();
        foreach (TileProperties cell in _levelData.TilePropertiesArray)
        {
            if (cell == null)
            {
                continue;
            }
            if (cell.TileEntityData != null) names.Add(cell.TileEntityData.EntityDataName);
            if (cell.GridEntityData != null) names.Add(cell.GridEntityData.EntityDataName);
            cell.TileDecorationDatas.ForEach(data => names.Add(data.EntityDataName));
            cell.GridDecorationDatas.ForEach(data => names.Add(data.EntityDataName));
        }
        if (_levelData.specialEntities != null)
        {
            _levelData.specialEntities.ForEach(data => names.Add(data.EntityDataName));
        }
        return names;
    }
}
