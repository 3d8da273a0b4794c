namespace Fentaza.Dreamscapes.UI {
  /// <summary>
  /// Marks the sprite data a NotificationWindow image takes (NotificationSprite).
  /// </summary>
  public interface INotificationSprite {
  }
}
