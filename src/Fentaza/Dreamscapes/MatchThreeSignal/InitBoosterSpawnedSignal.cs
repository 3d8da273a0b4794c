using System.Collections.Generic;
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries the explosives placed on the board from the loadout boosters.
    /// </summary>
    public class InitBoosterSpawnedSignal : Signal<InitBoosterSpawnedSignal, List<ExplosiveTile>>
    {
    }
}
