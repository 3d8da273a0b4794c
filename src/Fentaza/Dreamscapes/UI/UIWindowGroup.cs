namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// Hides a window on its own, outside the state stack (as HideUIOnly does for a whole state).
  /// </summary>
  public static class UIWindowGroup {
    public static void HideWindow(UIWindowBehaviour window) {
      window.Hide();
    }
  }
}
