/*
 * Declares a Zenject signal that carries one string.
 */
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class ChangeDialogueTextSignal : Signal<ChangeDialogueTextSignal, string>
    {
    }
}
