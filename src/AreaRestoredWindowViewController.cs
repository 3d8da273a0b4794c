using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The area-restored window (EnumState.MainMenu_AreaRestored), pushed when a quest restores its
/// area. Continue pops it; the fix or decorate sequence goes on once the window has hidden.
/// </summary>
public class AreaRestoredWindowViewController : MonoBehaviour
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
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
    }
}
