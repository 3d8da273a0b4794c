using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The tutorial sequence asset of a match-three level, referred to by TutorialFinishAnalyticsData.
    /// </summary>
    public class LeveledTutorialSequenceData : ScriptableObject
    {
    }
}
