using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The new-day window (EnumState.MainMenu_NewDay), pushed from the day-complete window. Continue
/// goes back to the main menu, which hides both windows; the end of the day then fades the garden
/// in, unlocks the next area and starts the next quest.
/// </summary>
public class NewDayWindowViewController : MonoBehaviour
{
    public Button buttonContinue;

    [Inject]
    private UIEvent uiEvent = null;

    private void OnEnable()
    {
        buttonContinue.onClick.AddListener(HandleContinueClicked);
    }

    private void OnDisable()
    {
        buttonContinue.onClick.RemoveListener(HandleContinueClicked);
    }

    private void HandleContinueClicked()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu);
    }
}
