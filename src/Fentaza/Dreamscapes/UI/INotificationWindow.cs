/*
 * Contract for a notification window that has an id and is filled from NotificationData.
 */
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.UI
{
    public interface INotificationWindow
    {
        string Id { get; }
        
        void SetupData(NotificationData notificationData);
    }
}
