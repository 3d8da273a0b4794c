/*
 * Slate dialogue clip. On enter it registers itself with its DialogueTrack and sends its text id
 * for display. Near its end it asks the track to pause the cutscene until the dialogue is closed.
 */
using UnityEngine;

namespace Slate.ActionClips
{
    [Name("Show Dialogue Clip")]
    [Category("SOLLERIO")]
    [Description("UI Dialogue Clip can show dialogue text")]
    [Attachable(typeof(DialogueTrack), typeof(DirectorDialogueTrack))]
    public class ShowDialogueClip : ActorActionClip
    {
        [SerializeField, HideInInspector]
        private float clipLength = 1f;

        [DialogueID]
        [SerializeField]
        public string TextToShow;
        [HideInInspector]
        public bool IsCleared = false;

        public override float length {
            get { return clipLength; }
            set { clipLength = value; }
        }

        private DialogueTrack track {
            get { return (DialogueTrack)parent; }
        }

        protected override bool OnInitialize()
        {
            IsCleared = false;
            return true;
        }

        protected override void OnEnter()
        {
            track.UpdateClip(this);
            track.UpdateText(TextToShow);
        }

        protected override void OnUpdate(float time)
        {
            if (IsCleared) {
                return;
            }

            // With length 1 this fires once time passes 0.85. The track then sets IsCleared, which
            // stops this check from firing again on later updates.
            if (time > length - 0.15f)
            {
                if (Debug.isDebugBuild) {
                    Debug.Log("Pause Cutscene");
                }

                track.OnDialogueFinished(string.Empty, false);
            }
        }
    }
}
