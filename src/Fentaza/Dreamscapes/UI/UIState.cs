namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// One entry of UIModel's state stack; ChangeWindowSignal and the hide event pass it.
  /// </summary>
  public class UIState {
    public EnumState Name { get; private set; }

    public UIState(EnumState name) {
      Name = name;
    }
  }
}
