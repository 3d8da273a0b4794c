// 04-Environment's windows of the quest sequences (J11-J15): the close buttons of the quest list and of the
// not-enough-stars window, the area-restored, day-complete and new-day windows (UI/MainMenu/{AreaRestoredWindow,
// DayCompleteWindow,NewDayWindow}(Clone): a title and the button that moves on; the day's rewards under
// DayCompleteWindow(Clone)/rewardParent), the edit mode's back button, and the pan and zoom lock of the decorate and edit
// windows.
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Zenject;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        /// <summary>A window's close button (buttonClose), which pops its state.</summary>
        static void CloseButton(Component window) => StateButton(window.transform, "buttonClose", EnumButtonBehavior.PopState);

        static void NotEnoughStarsWindow(Component window)
        {
            Title(window, "UI-new/not_enough_stars/title");
            CloseButton(window);
        }

        static void AreaRestoredWindow(Component window) => Title(window, "UI-new/area_restored/title");

        static void DayCompleteWindow(Component window)
        {
            Title(window, "UI-new/day_complete/title");
            ((DayCompleteWindowViewController)window).rewardLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement");
        }

        static void NewDayWindow(Component window) => Title(window, "UI-new/new_day/title");

        /// <summary>The edit mode's back button leaves the mode as the back key does.</summary>
        static void EditModeWindow(Component window)
        {
            var editMode = (EnvironmentEditModeWindowController)window;
            editMode.backButton = StateButton(window.transform, "backButton", EnumButtonBehavior.PopState).GetComponent<Button>();
            PanAndZoomOff(window);
        }

        /// <summary>The window's panAndZoomOff (a Camera2DPanAndZoomSetter), active while the window shows: the garden's camera
        /// neither pans nor zooms behind it.</summary>
        static void PanAndZoomOff(Component window)
        {
            GameObject off = Build.Child(window.transform, "panAndZoomOff").gameObject;
            off.SetActive(false);
            off.AddComponent<Camera2DPanAndZoomSetter>();
            var behaviour = window.GetComponent<UIWindowBehaviour>();
            Inspector.Wire(behaviour.onWindowActive, off, nameof(GameObject.SetActive), true);
            Inspector.Wire(behaviour.onWindowInactive, off, nameof(GameObject.SetActive), false);
        }

        /// <summary>A title text showing a term (an I2 Localize, as the prefab holds it).</summary>
        static void Title(Component window, string term) => Services.Label(window.transform, "labelTitle", term);
    }
}
