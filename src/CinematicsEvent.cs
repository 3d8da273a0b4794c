/*
 * Static click event. OnClicked raises it for every subscriber and does nothing when none are
 * attached.
 */
using UnityEngine;

public class CinematicsEvent : MonoBehaviour
{
    public static   event Clicked OnClickedEvent;
    
    public  delegate void Clicked();

    public static void OnClicked()
    {
        OnClickedEvent?.Invoke();
    }
}
