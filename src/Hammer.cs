/*
 * Runs the hammer booster in two steps. SmashTile spends one shovel, moves this object onto the
 * tile, starts the "Smash" animation and stores the tile. OnSmash later despawns that stored tile
 * and passes it to the player input controller. hammerReady goes false on each smash and back to
 * true when the game state signal reports ON_PLAYER_CHOOSE.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;

public class Hammer : MonoBehaviour {
    [Inject]
    private GameStateSignal _gameStateAfterSignal;

    [Inject]
    PlayerInputController _playerInputController;
    [Inject]
    ShovelUsedSignal shovelUsedSignal;
    [Inject]
    PlayerBoosterDataMutator playerBoosterDataMutator;

    public BoolReactiveProperty hammerReady{ get; private set; }
    public Tile chosentile { get; private set; }

    Animator _animator;
    AudioSource _audioSource;

    private void Awake() {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
        
        hammerReady = new BoolReactiveProperty(true);
    }


    private void Start() {
        _gameStateAfterSignal.Listen(OnGameStateChanged);
    }

    private void OnDestroy() {

    }



    void OnGameStateChanged(GameState newGameState) {
        if (newGameState == GameState.ON_PLAYER_CHOOSE) {
            hammerReady.Value = true;
        }
    }

    public void SmashTile(Tile tile) {
        hammerReady.Value = false;

        transform.position = tile.transform.position;
        _animator.SetTrigger("Smash");
        chosentile = tile;

        playerBoosterDataMutator.AddShovel(-1);

        shovelUsedSignal.Fire();
    }


    /// <summary>
    /// Uses the chosentile stored by SmashTile, so SmashTile must run first. The smash counts as
    /// having an effect only for an explosive tile with no decoration.
    /// </summary>
    public void OnSmash() {
        bool noEffect = true;
        if (chosentile.IsExplosive && !chosentile.HasDecoration()) {
            noEffect = false;
        }

        chosentile.Despawn(null,true,false);

        _audioSource.Play();
        _playerInputController.SmashTile(chosentile, noEffect);
    }
}
