/*
 * Selects an in-game booster by type from the injected list and applies it to a tile. Once the
 * booster's smash animation reports back, the tile is handed to the player input controller. The
 * booster is charged one unit and a used-signal is fired. boosterReady goes false when a booster
 * is used and returns to true when the game state becomes WAITING_FOR_INPUT.
 */
using System;
using System.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UniRx;
using UnityEngine;
using Zenject;

public class InGameBoosterController : MonoBehaviour
{
    [Inject] private System.Collections.Generic.List<IInGameBooster> boosterList;
    [Inject] private GameStateSignal _gameStateAfterSignal;
    [Inject] private PlayerInputController _playerInputController;
    [Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;
    [Inject] private InGameBoosterUsedSignal inGameBoosterUsed;
    [Inject] private InGameBoosterActivatedSignal inGameBoosterActivatedSignal;

    public IInGameBooster activeBooster { get; private set; }

    public BoolReactiveProperty boosterReady { get; private set; }

    private void Start()
    {
        // The property is created in Start, so it is null until Start has run.
        boosterReady = new BoolReactiveProperty(true);
        _gameStateAfterSignal.Listen(OnGameStateChanged);
    }

    private void OnGameStateChanged(GameState newGameState)
    {
        switch (newGameState)
        {
            case GameState.WAITING_FOR_INPUT:
                boosterReady.Value = true;
                break;
        }
    }

    public bool CanUseBooster(BoosterType booster)
    {
        // This method returns false for every booster type.
        return false;
    }

    public void SetActiveBooster(BoosterType booster)
    {
        // Takes the first booster in the list whose Type matches, or null if none does.
        activeBooster = boosterList.FirstOrDefault(b => b.Type == booster);
        // The activation signal fires even for NONE or when no booster was found.
        inGameBoosterActivatedSignal.Fire(booster);

        if (booster == BoosterType.NONE)
            return;

        if (activeBooster == null)
        {
            Debug.LogError("Error bosster of type " + booster.ToString() +
                           " is not found on the scene, please call a programmer");
        }
    }

    public void UseActiveBooster(Tile tile)
    {
        boosterReady.Value = false;
        // Use only sets the animation trigger and SmashedTile, so the callback attached next is in
        // place before OnSmash invokes it.
        activeBooster.Use(tile);
        activeBooster.OnAnimationSmash = animateAfterSmash =>
        {
            // activeBooster is read when the callback runs, not when it is created. The field is
            // cleared afterwards, so the next use needs a new SetActiveBooster call.
            _playerInputController.SmashTile(activeBooster.SmashedTile, animateAfterSmash);

            activeBooster = null;
        };

        // The inventory is charged one unit as soon as the booster is used, before the smash
        // animation finishes.
        playerBoosterDataMutator.UseBoosterAmount(activeBooster.Type, 1);
        inGameBoosterUsed.Fire(activeBooster.Type);
    }
}
