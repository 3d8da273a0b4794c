using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.MatchThreeSignal
{
    /// <summary>
    /// Carries where the bonus coin appeared.
    /// </summary>
    public class BonusCoinSpawnedSignal : Signal<BonusCoinSpawnedSignal, Transform>
    {
    }
}
