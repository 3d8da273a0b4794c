/*
 * Holds the current tutorial id, the finished tutorial id, a tutorial result and an item context
 * name; each setter just stores its argument with no check, and the fields are public, so they can
 * also be written directly.
 */
namespace Fentaza.Dreamscapes
{
    public class BookKeepingTutorialData
    {
        public string tutorial_currentTutorialID;
        public string tutorial_finishedTutorialID;
        public AnalyticsConst.TutorialResult tutorial_result;
        public string currentItemContextName;

        public BookKeepingTutorialData()
        {
        }

        public void Tutorial_SetCurrentTutorialId(string tutorialId)
        {
            tutorial_currentTutorialID = tutorialId;
        }

        public void Tutorial_SetFinishedTutorialId(string tutorialId)
        {
            tutorial_finishedTutorialID = tutorialId;
        }

        public void Tutorial_SetTutorialResult(AnalyticsConst.TutorialResult tutorResult)
        {
            tutorial_result = tutorResult;
        }

        public void Tutorial_SetCurrentItemContext(string itemContext)
        {
            currentItemContextName = itemContext;
        }
    }
}
