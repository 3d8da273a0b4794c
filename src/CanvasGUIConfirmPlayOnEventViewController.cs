using Fentaza.Dreamscapes;
using UnityEngine;
using Fentaza.Dreamscapes.UI;
using Zenject;

/// <summary>
/// Fills the confirm-play-on view from the life system for the current state id and routes its
/// buttons.
/// </summary>
[RequireComponent(typeof(CanvasGUIConfirmPlayOnEventView))]
public class CanvasGUIConfirmPlayOnEventViewController : MonoBehaviour, IConfirmPlayOnWindow
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    // EXPOSED INSPECTOR FIELDS
    // PRIVATE AND PROTECTED FIELDS
    [Inject] private LifeSystem lifeSystem;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject] private Fentaza.Dreamscapes.UI.UIEvent _uiEvent;
    [Inject] private LoseSystem _loseSystem;

    private CanvasGUIConfirmPlayOnEventView canvasGUIConfirmPlayOnEventView;

    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    private void Awake()
    {
        canvasGUIConfirmPlayOnEventView = GetComponent<CanvasGUIConfirmPlayOnEventView>();
    }

    private void Start()
    {
        // The life value is truncated to int before it decides how many flags are lit.
        int currentLife = (int)lifeSystem.CurrentLife(bookKeepingMatchThreeLoadData.currentStateId).Value;
        int maxLife = lifeSystem.LifeAmountMax(bookKeepingMatchThreeLoadData.currentStateId);

        // The flags are built once, in Start. A life count that changes later is not redrawn here.
        canvasGUIConfirmPlayOnEventView.SetLife(currentLife, maxLife);

        // GUI view events
        canvasGUIConfirmPlayOnEventView.onCloseButtonClickedEvent += HandleOnCloseButtonClicked;
        canvasGUIConfirmPlayOnEventView.onKeepPlayingButtonClickedEvent += HandleOnKeepPlayingButtonClicked;
    }

    private void OnDestroy()
    {
        // GUI view events
        canvasGUIConfirmPlayOnEventView.onCloseButtonClickedEvent -= HandleOnCloseButtonClicked;
        canvasGUIConfirmPlayOnEventView.onKeepPlayingButtonClickedEvent -= HandleOnKeepPlayingButtonClicked;
    }

    // PUBLIC METHODS
    public void ShowConfirmPlayOnWindow()
    {
        _uiEvent.ShowModal(GetComponent<UIWindowBehaviour>().state);
        canvasGUIConfirmPlayOnEventView.AnimateLastFlag();
    }

    // STATIC METHODS
    // PRIVATE AND PROTECTED METHODS
    private void HandleOnCloseButtonClicked()
    {
        // Closing closes the modal and pops the window state first, then surrenders the play-on.
        _uiEvent.CloseModal();
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
        _loseSystem.SurrenderPlayOn();
    }

    private void HandleOnKeepPlayingButtonClicked()
    {
        // Keep playing only closes the modal. No life or lose call is made here.
        _uiEvent.CloseModal();
    }
}
