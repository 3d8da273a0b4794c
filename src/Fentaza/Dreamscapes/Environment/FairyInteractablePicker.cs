/*
 * Extends the base interactable tap: after the base scale bounce, a simple tap opens a random line
 * in the dialogue UI.
 */
using Dreamscapes.UI;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class FairyInteractablePicker : InteractablePicker
    {
        [Inject]
        DialogueUIController dialogueUiController;

        public override void OnSimpleTap(Gesture gesture)
        {
            base.OnSimpleTap(gesture);
            dialogueUiController.ShowRandomDialogue();
        }
    }
}
