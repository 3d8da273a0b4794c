/*
 * Shows and hides the win-level progress bar as the UI moves into and out of the loadout screen,
 * and notifies listeners when the match-three result screen appears. Zenject calls Initialize and
 * Dispose through the interface binding, and these attach and detach the UI state listener.
 * MatchThreeWinLevelRewardSystem also calls SetUIShown, and both paths share the uiShown flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Fentaza.Dreamscapes;
using UI = Fentaza.Dreamscapes.UI;

public class WinLevelUIInstaller : Installer<WinLevelUIInstaller> {
    public override void InstallBindings ()
    {
        Container.BindInterfacesAndSelfTo<WinLevelUISystem> ().AsSingle ();
    }
}

public class WinLevelUISystem : IInitializable, System.IDisposable {
    public event System.Action OnResultShown;

    [Inject] private UIModelStateChangedSignal uiModelStateChangedSignal;
    [Inject] private UI.UIEvent uiEvent;
    [Inject] private UI.UIModel uiModel;
    [Inject] private GlobalWinLevelRewardSystem globalWinLevelRewardSystem;

    /// <summary>
    /// Stores the last requested visibility; SetUIShown ignores repeated requests for the same
    /// value.
    /// </summary>
    private bool uiShown = false;

    public WinLevelUISystem ()
    {
    }

    public void Initialize ()
    {
        uiModelStateChangedSignal.Listen (HandleUIModelStateChanged);
    }

    public void Dispose ()
    {
        uiModelStateChangedSignal.Unlisten (HandleUIModelStateChanged);
    }

    private void HandleUIModelStateChanged (UI.EnumButtonBehavior buttonBehavior, UI.EnumState newState)
    {
        var activeSceneName = SceneManager.GetActiveScene ().name;
        // Only these two scenes react; state changes in any other scene are ignored.
        if (activeSceneName.Equals ("04-Environment") || activeSceneName.Equals ("05-Match-Three")) {
            if (buttonBehavior == UI.EnumButtonBehavior.GoToState) {
                // Checks the model's active state rather than newState, and shows the bar on the
                // loadout only while the top checkpoint has not yet been reached.
                if (uiModel.activeState.Name == UI.EnumState.Generic_Loadout) {
                    if (!globalWinLevelRewardSystem.IsWinLevelCountCompleted ()) {
                        SetUIShown (true);
                    }
                } else {
                    bool isPostLoadout = uiModel.prevState.Name == UI.EnumState.Generic_Loadout;
                    // Hides the bar only when leaving the loadout for a window that replaces it,
                    // so windows with other behaviors opened over the loadout keep the bar.
                    isPostLoadout = isPostLoadout && uiModel.GetEnumWindowBehavior (uiModel.activeState.Name) == UI.EnumWindowBehavior.Replace;
                    if (isPostLoadout) {
                        SetUIShown (false);
                    }
                }

                if (newState == UI.EnumState.MatchThree_Result && activeSceneName.Equals ("05-Match-Three")) {
                    // Raised only for the result state inside the match-three scene;
                    // MatchThreeWinLevelRewardSystem starts its bar animation from this event.
                    OnResultShown.SafeInvokeCallback ();
                }
            } else if (buttonBehavior == UI.EnumButtonBehavior.PopState) {
                if (uiModel.activeState.Name == UI.EnumState.Generic_Loadout) {
                    if (!globalWinLevelRewardSystem.IsWinLevelCountCompleted ()) {
                        SetUIShown (true);
                    }
                } else if (uiModel.prevState.Name == UI.EnumState.Generic_Loadout) {
                    SetUIShown (false);
                }
            }
        }
    }

    public void SetUIShown (bool shown)
    {
        // The flag is updated even when the event is inactive and nothing is shown, so a later
        // call with the same value returns here without touching the UI.
        if (uiShown == shown) {
            return;
        }
        uiShown = shown;

        if (globalWinLevelRewardSystem.IsEventActive) {
            if (shown) {
                uiEvent.ShowUIOnly (UI.EnumState.WinLevel_Progress_Bar);
            } else {
                uiEvent.HideUIOnly (UI.EnumState.WinLevel_Progress_Bar);
            }
        }
    }
}
