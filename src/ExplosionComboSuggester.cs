/*
 * Shows a hint particle on an explosive tile while the game is idle, if the tile and at least one
 * of its four neighbours are both interactable explosives. It checks once on Start and again on
 * every game state signal, and hides the particle in any state other than idle.
 */
using UnityEngine;
using Zenject;

public class ExplosionComboSuggester : MonoBehaviour {
    [Inject]
    private GameStateSignal _gameStateAfterSignal;

    [Inject]
    private GameController _gameController;

    private bool init;

    public ExplosiveTile explosiveTile;

    public GameObject particleSuggester;

    void Start() {
        Init();
        if (_gameController.currentGameState == GameState.IDLE) {
            CheckSuggest();
        }
        // The init flag makes OnDestroy unsubscribe only if Start got far enough to subscribe.
        init = true;
        _gameStateAfterSignal.Listen(OnGameStateChanged);
    }

    void OnDestroy() {
        if (init) {
            _gameStateAfterSignal.Unlisten(OnGameStateChanged);
        }
    }

    void OnGameStateChanged(GameState gameState) {
        if (gameState == GameState.IDLE) {
            CheckSuggest();
        }
        else {
            particleSuggester.SetActive(false);
        }
    }

    public void Init() {
        particleSuggester.SetActive(false);
        if (_gameController.currentGameState == GameState.IDLE) {
            CheckSuggest();
        }
    }

    void CheckSuggest() {
        // The || chain stops at the first direction that qualifies, checking top, bottom, left and
        // right in that order.
        bool suggested = CheckNeighbourExplosive(NeighbourDirection.TOP) || CheckNeighbourExplosive(NeighbourDirection.BOTTOM) ||
                         CheckNeighbourExplosive(NeighbourDirection.LEFT) || CheckNeighbourExplosive(NeighbourDirection.RIGHT);
        particleSuggester.SetActive(suggested);
    }

    bool CheckNeighbourExplosive(NeighbourDirection neighbourDir) {
        Tile neighbourTile = explosiveTile.GetNeighbourTile(neighbourDir);
        if (neighbourTile != null) {
            if (neighbourTile.IsExplosive && neighbourTile.IsInteractable()) {
                // A qualifying neighbour still gives false unless this tile is itself an
                // interactable explosive.
                if (explosiveTile != null && explosiveTile.IsExplosive && explosiveTile.IsInteractable()) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
        return false;
    }
}
