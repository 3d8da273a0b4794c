/*
 * Handles the window shown when level downloading fails: its OK button, wired while the window is
 * enabled, sends the UI to the main menu state.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes.UI;

public class DownlaadingLevelsFailedWindowViewController : PrefabBasedMono
{
    [Inject] private UIEvent uiEvent;
    [SerializeField] private Button okButton;

    public override void Reset()
    {
        // Looks up the OK button by its object id path when the component is reset.
        okButton = this.transform.GetComponentByObjectID<Button>("LevelDownloadingFailedEvent/Button/OK");
    }

    void OnEnable()
    {
        okButton.onClick.AddListener(HandleOkClicked);
    }

    void OnDisable()
    {
        okButton.onClick.RemoveListener(HandleOkClicked);
    }

    private void HandleOkClicked()
    {
        ChangeUIStateToMainMenu();
    }
    
    private void ChangeUIStateToMainMenu()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu, new ModalStruct());
    }

}
