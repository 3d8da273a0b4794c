using System.Collections.Generic;
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    /// <summary>
    /// Carries the level, the boosters chosen in the loadout and the state id (empty for a normal
    /// level, the challenge id for a periodic challenge).
    /// </summary>
    public class PlayerPlayMatchThreeSignal : Signal<PlayerPlayMatchThreeSignal, LevelContentData, List<BoosterData>, string>
    {
    }
}
