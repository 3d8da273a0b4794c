/*
 * Opens the pre-level loadout window, or sends the player to another screen when a level cannot be
 * started.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes;

public class UIOpenLoadout : MonoBehaviour
{
    [Inject] private PlayerStateData playerStateData;
    [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [InjectOptional] private LevelGoalModel _levelGoalModel;
    [Inject] private UIEvent _uiEvent;
    [Inject] private BookKeepingUiData bookKeepingUiData;

    public void OpenLoadoutWindow()
    {
        // A missing optional LevelGoalModel takes the same path as reaching the max level: the
        // coming-soon screen with reason LEVEL.
        if (!bookKeepingPlayerData.IsMaxLevelReached && _levelGoalModel != null)
        {
            // With zero lives, the player is sent to the Lives window instead of the loadout.
            if (playerStateData.life.Value > 0)
            {
                bookKeepingMatchThreeLoadData.currentLoadoutData = new LoadoutData(_levelGoalModel, false);
                // The loadout data gets a null first action and a second action that pops the UI
                // state; it is stored before the loadout state is entered.
                bookKeepingMatchThreeLoadData.currentLoadoutData = bookKeepingMatchThreeLoadData.currentLoadoutData.WithAction(
                    null, 
                    ()=>{
                        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
                    }
                );
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Generic_Loadout, new ModalStruct());
            }
            else
            {
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Lives, new ModalStruct());
            }
        }
        else
        {
            bookKeepingUiData.progressMaxReason.Value = ProgressMaxReason.LEVEL;
            _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MainMenu_ComingSoon, new ModalStruct());
        }
    }
}
