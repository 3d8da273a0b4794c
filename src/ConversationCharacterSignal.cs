/*
 * Relays a conversation on/off flag and an Animator to any static subscribers; firing with no
 * subscribers does nothing.
 */
using UnityEngine;

public class ConversationCharacterSignal
{
    public delegate void ConversationStart(bool state, Animator animator);
    public static event ConversationStart OnConversationStart;

    public static void StartConversation(bool state, Animator animator)
    {
        if(OnConversationStart != null)
        {
            OnConversationStart(state, animator);
        }
    }
}
