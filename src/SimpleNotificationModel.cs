/*
 * Applies the NotificationData set in the inspector to its window in Awake, and does nothing if
 * either reference is unset.
 */
using Fentaza.Dreamscapes.UI;
using UnityEngine;

public class SimpleNotificationModel : MonoBehaviour
{
    [SerializeField]
    private NotificationData notificationData;

    [SerializeField]
    private NotificationWindow notificationWindow;

    private void Awake()
    {
        if(notificationData == null || notificationWindow == null)
        {
            return;
        }

        notificationWindow.SetupData(notificationData);
    }
}
