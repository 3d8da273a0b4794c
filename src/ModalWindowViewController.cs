using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

/// <summary>
/// The notice and choice window of EnumState.Modal: shows the text of the modal set with SetModalSignal (the term
/// "UI-new/modal/" + its id). Each button closes the modal, then runs the modal's action for that button; the no
/// button shows only for a modal with a no action.
/// </summary>
public class ModalWindowViewController : MonoBehaviour
{
  private const string ModalTermPrefix = "UI-new/modal/";

  [Inject]
  private SetModalSignal setModalSignal;
  [Inject]
  private UIEvent uiEvent;

  public Text textMessage;
  public Button buttonYes;
  public Button buttonNo;
  public Button buttonClose;

  private ModalStruct modal;

  private void OnEnable()
  {
    setModalSignal.Listen(SetModal);
    buttonYes.onClick.AddListener(HandleOnButtonYesClicked);
    buttonNo.onClick.AddListener(HandleOnButtonNoClicked);
    buttonClose.onClick.AddListener(HandleOnButtonCloseClicked);
  }

  private void OnDisable()
  {
    setModalSignal.Unlisten(SetModal);
    buttonYes.onClick.RemoveListener(HandleOnButtonYesClicked);
    buttonNo.onClick.RemoveListener(HandleOnButtonNoClicked);
    buttonClose.onClick.RemoveListener(HandleOnButtonCloseClicked);
  }

  private void SetModal(ModalStruct modalStruct)
  {
    modal = modalStruct;
    textMessage.text = LocalizationWrapper.GetTranslation(ModalTermPrefix + modalStruct.modalId);
    buttonNo.gameObject.SetActive(modalStruct.onNoButtonClicked != null);
  }

  private void HandleOnButtonYesClicked()
  {
    Close(modal.onYesButtonClicked);
  }

  private void HandleOnButtonNoClicked()
  {
    Close(modal.onNoButtonClicked);
  }

  private void HandleOnButtonCloseClicked()
  {
    Close(modal.onCloseButtonClicked);
  }

  /// <summary>
  /// The modal's state is popped before the action runs, so an action may open the next state.
  /// </summary>
  private void Close(Action action)
  {
    modal = default(ModalStruct);
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
    if (action != null)
    {
      action();
    }
  }
}
