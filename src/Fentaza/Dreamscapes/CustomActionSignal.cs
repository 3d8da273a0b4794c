/*
 * Declares Zenject signal types without extra members: back-button presses, UI model state changes
 * with a button behavior and state, and modal or UI show and hide.
 */
using Zenject;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes
{
    public class PlayerBackButtonSignal : Signal<PlayerBackButtonSignal>
    {
    }

    public class UIModelStateChangedSignal : Signal<UIModelStateChangedSignal, EnumButtonBehavior, EnumState>
    {
    }

    public class ShowModalSignal : Signal<ShowModalSignal, EnumState>
    {

    }

    public class CloseModalSignal : Signal<CloseModalSignal>
    {

    }

    public class ShowUISignal : Signal<ShowUISignal, EnumState>
    {
    }

    public class HideUISignal : Signal<HideUISignal, EnumState>
    {
    }
}
