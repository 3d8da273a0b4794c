using System;
using System.Collections.Generic;
using Dreamscapes.Dialogue;
using Dreamscapes.Dialogue.Settings;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace Dreamscapes.UI
{
    /// <summary>
    /// Plays the dialogues of DialogueSystem one line at a time in the MainMenu_Dialog window. A
    /// dialogue asked for while another is open waits in a queue. Each line goes to the window's
    /// text animator through ChangeDialogueTextSignal, and its tap after the text calls
    /// ContinueDialogueLine. After the last line, or when back pops the window (skipped),
    /// DialogueFinishedSignal and then CloseDialogueSignal fire with the dialogue id.
    /// </summary>
    public class DialogueUIController : MonoBehaviour
    {
        [Inject] DialogueSystem dialogueSystem;
        [Inject] DialogueSettings dialogueSettings;
        [Inject] UIEvent uiEvent;
        [Inject] ChangeWindowSignal changeWindowSignal;
        [Inject] AddDialogueSignal addDialogueSignal;
        [Inject] UpdateDialogueSignal updateDialogueSignal;
        [Inject] ChangeDialogueTextSignal changeDialogueTextSignal;
        [Inject] DialogueFinishedSignal dialogueFinishedSignal;
        [Inject] CloseDialogueSignal closeDialogueSignal;

        /// <summary>
        /// Shows the speaking actor with the expression of the line.
        /// </summary>
        public SkeletonGraphic actorPortrait;

        private readonly Queue<Dialogue.Dialogue> dialogueQueue = new Queue<Dialogue.Dialogue>();
        private Dialogue.Dialogue currentDialogue;
        private int lineIndex;

        /// <summary>
        /// The id of the dialogue shown last; it still reads so while the finish signals fire.
        /// </summary>
        public string CurrentDialogueId { get; private set; }

        public bool IsDialogueOpen
        {
            get { return currentDialogue != null; }
        }

        private void OnEnable()
        {
            changeWindowSignal.Listen(HandleChangeActiveWindow);
        }

        private void OnDisable()
        {
            changeWindowSignal.Unlisten(HandleChangeActiveWindow);
        }

        /// <summary>
        /// Section n of a quest's dialogues: ("A01-D01-01", 0) shows "A01-D01-01-0".
        /// </summary>
        public void ShowDialogue(string id, int section)
        {
            ShowDialogue(string.Format("{0}-{1}", id, section.ToString()));
        }

        /// <summary>
        /// An unknown id only logs a warning, so no close signal follows it.
        /// </summary>
        public void ShowDialogue(string dialogueId)
        {
            Dialogue.Dialogue dialogue = dialogueSystem.GetDialogue(dialogueId);
            if (dialogue == null)
            {
                Debug.LogWarningFormat("Dialogue \"{0}\" not found", dialogueId);
                return;
            }

            dialogueQueue.Enqueue(dialogue);
            addDialogueSignal.Fire();
            if (!IsDialogueOpen)
            {
                OpenNextDialogue();
            }
        }

        public void ShowRandomDialogue()
        {
            ShowDialogue(dialogueSystem.GetRandomDialogueId());
        }

        /// <summary>
        /// Shows the next line, or closes the dialogue after its last line.
        /// </summary>
        public void ContinueDialogueLine()
        {
            if (!IsDialogueOpen)
            {
                return;
            }

            lineIndex++;
            if (lineIndex < currentDialogue.GetDialogueItem().Count)
            {
                ShowLine();
            }
            else
            {
                CloseDialogue(false, true);
            }
        }

        private void OpenNextDialogue()
        {
            currentDialogue = dialogueQueue.Dequeue();
            CurrentDialogueId = currentDialogue.DialogueId;
            lineIndex = 0;
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Dialog);
            ShowLine();
        }

        private void ShowLine()
        {
            DialogueItem item = currentDialogue.GetDialogueItem()[lineIndex];
            ShowPortrait(item.actorId, item.expressionId);
            changeDialogueTextSignal.Fire(item.localizedLine);
            updateDialogueSignal.Fire();
        }

        /// <summary>
        /// The skeleton changes only with the speaker. An expression name that is no ActorExpression
        /// reads as None, whose missing animation leaves the portrait as it was.
        /// </summary>
        private void ShowPortrait(string actorId, string expressionId)
        {
            SpineStruct spine = dialogueSettings.GetActorSpineStruct(actorId);
            if (actorPortrait.skeletonDataAsset != spine.skeletonDataAsset)
            {
                actorPortrait.skeletonDataAsset = spine.skeletonDataAsset;
                actorPortrait.Initialize(true);
            }

            ActorExpression expression;
            Enum.TryParse(expressionId, true, out expression);
            string animationName = dialogueSettings.GetActorPortrait(actorId, expression);
            if (!string.IsNullOrEmpty(animationName))
            {
                actorPortrait.AnimationState.SetAnimation(0, animationName, true);
            }
        }

        /// <summary>
        /// Each dialogue pushes the window and pops it on close, before the close signal, so its
        /// listeners change the UI from the state below. Then the next queued dialogue opens,
        /// unless a listener has already opened one.
        /// </summary>
        private void CloseDialogue(bool skipped, bool popWindow)
        {
            string dialogueId = currentDialogue.DialogueId;
            dialogueFinishedSignal.Fire(dialogueId, skipped);

            currentDialogue = null;
            if (popWindow)
            {
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
            }
            closeDialogueSignal.Fire(dialogueId, skipped);

            if (!IsDialogueOpen && dialogueQueue.Count > 0)
            {
                OpenNextDialogue();
            }
        }

        /// <summary>
        /// Back pops the open dialogue's window: the dialogue ends as skipped.
        /// </summary>
        private void HandleChangeActiveWindow(UIState prevState, EnumButtonBehavior buttonBehavior)
        {
            if (IsDialogueOpen && buttonBehavior == EnumButtonBehavior.PopState && prevState.Name == EnumState.MainMenu_Dialog)
            {
                CloseDialogue(true, false);
            }
        }
    }
}
