/*
 * Hides the assigned target object when a Slate cutscene starts and shows it again when one stops,
 * logging each event. targetToHide must be assigned before any cutscene event arrives.
 */
using UnityEngine;
using Slate;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public class IsometricVisibilityController : CutsceneEventListener
    {
        public GameObject targetToHide;

        public override void CutsceneOnOnCutsceneStarted(Cutscene obj)
        {
            Debug.Log(  $"OnCutsceneStarted Listened by {gameObject.name}");
            toggleTarget(false);
        }

        public override void CutsceneOnOnCutsceneStopped(Cutscene obj)
        {
            Debug.Log($"OnCutsceneStopped Listened by {gameObject.name}");
            toggleTarget(true);
        }
        private void toggleTarget(bool status)
        {
            targetToHide.SetActive(status);
        }
    }
}
