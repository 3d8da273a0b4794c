using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// The tutorials of a match-three level: the how-to-play pages for the entities it introduces, and
/// the end of the tutorial part, after which hints and the HUD's tutorial-locked controls work.
/// </summary>
public class GameplayTutorialManager
{
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private TutorialEndSignal _tutorialEndSignal;

    public List<EntitySpecificTutorialData> entitySpecficTutorialDataList = new List<EntitySpecificTutorialData>();

    /// <summary>
    /// Called when play starts and when the player goes on from a tutorial page. A level without a
    /// tutorial sequence of its own ends the tutorial part here.
    /// </summary>
    public void ShowingTutorial()
    {
        if (!bookKeepingMatchThreeData.tutorialEnd && !bookKeepingMatchThreeData.hasLevelTutorial)
        {
            bookKeepingMatchThreeData.tutorialEnd = true;
            _tutorialEndSignal.Fire();
        }
    }
}
