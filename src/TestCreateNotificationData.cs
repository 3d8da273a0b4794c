/*
 * Test harness that fills the window from inspector data in Start. SayYes and QuitGame are public
 * so they can serve as button callback targets.
 */
using Fentaza.Dreamscapes.UI;
using UnityEngine;

public class TestCreateNotificationData : MonoBehaviour
{
    [SerializeField]
    private NotificationWindow window;

    [SerializeField]
    private NotificationData notificationData;

    public void SayYes()
    {
        Debug.Log("YES");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    private void Start()
    {
        window.SetupData(notificationData);
    }
}
