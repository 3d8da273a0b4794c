/*
 * Static event hub: TeleportPlayerComplete raises OnTeleportPlayerCompleted with the target facing
 * and does nothing when no listener is subscribed.
 */
using UnityEngine;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;

public class TeleportCutsceneEvent
{
    public static event OnTeleportPlayer OnTeleportPlayerCompleted;

    public delegate void OnTeleportPlayer(Fentaza.Dreamscapes.Direction targetDir);


    public static void TeleportPlayerComplete(Fentaza.Dreamscapes.Direction targetDir)
    {
        if (OnTeleportPlayerCompleted != null)
            OnTeleportPlayerCompleted(targetDir);
    }
}
