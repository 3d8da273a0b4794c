/*
 * Editor-created asset grouping a level data file, its tutorial sequence, an analytics tutorial id
 * chosen from the id list, and an additional object.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [CreateAssetMenu(menuName = "Analytics/Tutorial Finish Analytics Data", fileName = "Analytics/Tutorial Finish Analytics Data", order = 7)]
    public class TutorialFinishAnalyticsData : ScriptableObject
    {
        public TextAsset levelData;
        public LeveledTutorialSequenceData tutorialSequence;

        [AnalyticsTutorialIdList]
        public string tutorialAnalyticsId;

        public GameObject tutorialAdditionalObject;
    }
}
