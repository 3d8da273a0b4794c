/*
 * A Zenject signal that carries one ModalStruct to its subscribers.
 */
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    public class SetModalSignal : Signal<SetModalSignal, ModalStruct>
    {
    }
}
