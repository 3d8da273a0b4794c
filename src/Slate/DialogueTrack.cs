/*
 * Slate track that drives dialogue. Its ShowDialogueClip registers itself and sends its text id,
 * which is turned into a translated line and published through the change-dialogue event. When a
 * line finishes, the track pauses the cutscene, and a close-dialogue event resumes it. The track
 * listens to both events only while it is active.
 */
using Newtonsoft.Json;
using Slate.ActionClips;
using System;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Cinematics.Manager;
using UnityEngine;
using Zenject;

namespace Slate
{
    [UniqueElement]
    [Description("Dialogue Track, works with dialogue system components")]
    [Category("SOLLERIO")]
    [Attachable(typeof(ActorGroup))]
    public class DialogueTrack : CutsceneTrack
    {
        [SerializeField]
        public TextAsset DialogueTextAssets;

        private int currentClipPos = 0;
        private ActionClip currentClip = null;

        public Fentaza.Dreamscapes.Cinematics.Manager.CutsceneType CutsceneType;
        protected override bool OnInitialize()
        {
            return true;
        }

        protected override void OnEnter()
        {
            SlateCutsceneEvent.OnCloseDialogueEvent += OnDialogueClosed;
            SlateCutsceneEvent.OnFinishDialogueEvent += OnDialogueFinished;
        }

        protected override void OnExit()
        {
            if (Debug.isDebugBuild) {
                Debug.Log("Exit dialogue track");
            }
            SlateCutsceneEvent.OnCloseDialogueEvent -= OnDialogueClosed;
            SlateCutsceneEvent.OnFinishDialogueEvent -= OnDialogueFinished;
        }

        public void OnDialogueFinished(string id, bool skipped)
        {

            if (currentClip != null) {
                // Seeking to 0.01 before the clip's end keeps the clip active. IsCleared stops the
                // clip's near-end check from calling back here on every update while paused.
                root.currentTime = currentClip.endTime - 0.01f;

                ((ShowDialogueClip)currentClip).IsCleared = true;
            }
            root.Pause();
        }

        private void OnDialogueClosed(string id, bool skipped) {
            root.Play();
        }

        public void UpdateTime(int currentClipPercentage)
        {
            // Pauses at 98 percent or more: for example, 98 pauses and 97 plays.
            if (currentClipPercentage >= 98)
            {
                root.Pause();
            }
            else
            {
                root.Play();
            }
        }

        public void UpdateClip(ShowDialogueClip dialogueClip)
        {
            currentClip = dialogueClip;
        }

        public void UpdateText(string dialogueID)
        {
			// Underscores become slashes before lookup; for example, "intro_01" becomes
			// "intro/01".
			string finalDialogueId = dialogueID.Replace("_", "/");
            SlateCutsceneEvent.Fire_ChangeDialogue(LocalizationWrapper.GetDialogueTranslation(finalDialogueId, true));
        }
    }
}
