/*
 * When the clip's actor has a parent named id, gives the Canvas on the first child of the actor's
 * first child a sorting override with order 1. The actor must have that first child and
 * grandchild.
 */
using UnityEngine;
using Slate.ActionClips;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public static class SlatePlayAnimatorClipExtension
    {
        public static void CheckCanvas(this PlayAnimatorClip playAnimatorClip, string id)
        {
            
            if(playAnimatorClip.actor.transform.parent.name == id)
            {
                var dialogueCharContainer = playAnimatorClip.actor.transform.GetChild(0);
                var character = dialogueCharContainer.GetChild(0);
                var canvas = character.GetComponent<Canvas>();
                if (canvas != null)
                {
                    canvas.overrideSorting = true;
                    canvas.sortingOrder = 1;
                }
            }
        }
    }
}
