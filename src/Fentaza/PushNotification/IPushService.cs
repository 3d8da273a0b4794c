namespace Fentaza.PushNotification
{
    /// <summary>
    /// A push notification backend; PushBase subclasses hold one.
    /// </summary>
    public interface IPushService
    {
    }
}
