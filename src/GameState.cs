/// <summary>
/// States of the match-three flow. GameStateBeforeSignal carries the old and new state, GameStateSignal
/// the state just entered.
/// </summary>
public enum GameState
{
    IDLE,
    ON_START,
    ON_AFTER_START,
    ON_PLAYER_CHOOSE,
    ON_PLAYER_INPUT,
    ON_ANIMATION,
    ON_EXPLODE,
    ON_EXTRA_BOMB,
    ON_SPECIAL_EFFECT,
    ON_FINISHING,
    ON_GAMEPLAY,
    ON_RESHUFFLE,
    ON_TUTORIAL,
    ON_PAUSE,
    ON_SUCCESS,
    ON_WIN,
    ON_LOSE,
    PLAY,
    WAITING_FOR_INPUT,
    MATCH_THREE_GAMEPLAY
}
