using System;

namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// Data for the Modal state, sent with SetModalSignal: modalId names the message, the actions run
  /// on the modal's buttons. default(ModalStruct) has no id.
  /// </summary>
  public struct ModalStruct {
    public string modalId;
    public Action onYesButtonClicked;
    public Action onNoButtonClicked;
    public Action onCloseButtonClicked;

    public ModalStruct(string modalId, Action onYesButtonClicked = null, Action onNoButtonClicked = null, Action onCloseButtonClicked = null) {
      this.modalId = modalId;
      this.onYesButtonClicked = onYesButtonClicked;
      this.onNoButtonClicked = onNoButtonClicked;
      this.onCloseButtonClicked = onCloseButtonClicked;
    }
  }
}
