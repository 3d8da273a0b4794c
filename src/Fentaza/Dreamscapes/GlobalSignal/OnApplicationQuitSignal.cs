/*
 * Zenject signal with no payload, fired by GameIniator's listener on application quit.
 */
using Zenject;

namespace Fentaza.Dreamscapes.GlobalSignal
{
    public class OnApplicationQuitSignal : Signal<OnApplicationQuitSignal>
    {
    }
}
