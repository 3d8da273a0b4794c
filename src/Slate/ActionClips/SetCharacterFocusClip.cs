/*
 * Animator clip that signals a conversation start with its actor on entering and a conversation
 * end on exiting, each time before running the base animator clip behaviour.
 */
using UnityEngine;
using Slate;

namespace Slate.ActionClips{
    [Name("Set Character Focus Clip")]
    [Attachable(typeof(AnimatorTrack))]
    public class SetCharacterFocusClip : PlayAnimatorClip {
        protected override void OnEnter(){
            ConversationCharacterSignal.StartConversation(true, actor);
            base.OnEnter();
        }

        protected override void OnExit(){
            ConversationCharacterSignal.StartConversation(false, actor);
            base.OnExit();
        }
    }
}
