/*
 * On entering the clip, extracts a quest id from the text form of the cutscene root and fires the
 * add-new-task event with it.
 */
using Slate.ActionClips;
using Fentaza.Dreamscapes.Cinematics.Manager;

namespace Slate.ActionClips
{
    [Name("Add New Task UI")]
    [Category("SOLLERIO")]
    [Description("This add new task UI notification on cutscene")]
    [Attachable(typeof(ActorActionTrack))]
    public class AddNewTaskClip : ActorActionClip
    {
        string QuestID = string.Empty;

        void SetQuestId()
        {
            QuestID = parent.root.ToString();
            // Drops the last 12 characters, then removes the "'Cutscene_" prefix; the text must be
            // at least 12 characters long.
            QuestID = QuestID.Remove(QuestID.Length - 12);
            QuestID = QuestID.Replace("'Cutscene_", string.Empty);
        }

        protected override void OnEnter()
        {
            SetQuestId();
            SlateCutsceneEvent.Fire_OnAddNewTask(QuestID);
            base.OnEnter();
        }
    }
}
