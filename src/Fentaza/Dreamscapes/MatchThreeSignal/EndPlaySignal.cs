using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Fired once when a match-three play ends; carries how it ended.
    /// </summary>
    public class EndPlaySignal : Signal<EndPlaySignal, EndPlaySignal.EndPlaySource>
    {
        public enum EndPlaySource
        {
            WIN,
            LOSE,
            QUIT,
            QUIT_NO_MOVE,
            SURRENDER_PLAY_ON
        }
    }
}
