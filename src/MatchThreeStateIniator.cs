/*
 * On Start, puts the game into initialGameState, which is ON_START unless set otherwise in the
 * inspector.
 */
using UnityEngine;
using Zenject;

public class MatchThreeStateIniator : MonoBehaviour
{
    [Inject] private GameController gameController;
    
    public GameState initialGameState = GameState.ON_START;

    void Start()
    {
        gameController.ChangeGameState(initialGameState);
    }
}
