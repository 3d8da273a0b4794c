/*
 * Same dialogue behaviour as DialogueTrack, but attachable to the director group.
 */
using UnityEngine;

namespace Slate
{

    [Attachable(typeof(DirectorGroup))]
    public class DirectorDialogueTrack : DialogueTrack
    {
        
    }
}
