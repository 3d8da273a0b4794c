/*
 * Declares an empty property attribute with no fields of its own.
 */
using UnityEngine;

namespace Slate
{
    public class SOLLERIOAudioClipNameAttribute : PropertyAttribute
    {
    }
}
