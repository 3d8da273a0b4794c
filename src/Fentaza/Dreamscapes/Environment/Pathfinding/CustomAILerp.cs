/*
 * Extends the A* AILerp mover so that one call sets a target and switches searching and moving on
 * or off together. Reaching the target switches both off and runs the stored callback.
 */
using Pathfinding;
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment.Pathfinding
{
    public class CustomAILerp : AILerp
    {
        private Action onFinishedCallback;

        public override void OnTargetReached()
        {
            Debug.Log("Target Reached");
            canSearch = false;
            canMove = false;

            if (onFinishedCallback != null)
            {
                onFinishedCallback();
            }
        }

        public void SetTarget(Transform t, bool move = true, Action onFinished = null)
        {
            target = t;
            canSearch = move;
            canMove = move;
            // The callback stays stored until the next SetTarget call; passing null clears it.
            onFinishedCallback = onFinished;
        }
    }

}
