/*
 * Plays optional sound effects when the sibling GoalObjectPop raises its show and arrive events.
 * Unity runs Awake before OnEnable, so the pop component is already fetched when the handlers
 * subscribe. OnDisable removes the handlers, so a disabled object plays nothing.
 */
using Fentaza.Dreamscapes.Audio;
using UnityEngine;

[RequireComponent(typeof(GoalObjectPop))]
public class GoalObjectAudio : MonoBehaviour
{
    private GoalObjectPop goalObjectPop;

    public AudioClip audioClipOnSpawn;
    public AudioClip audioClipOnArrive;

    private void Awake()
    {
        goalObjectPop = GetComponent<GoalObjectPop>();
    }

    private void OnEnable()
    {
        goalObjectPop.eventOnShow += GoalObjectPop_eventOnShow;
        goalObjectPop.eventOnArrive += GoalObjectPop_eventOnArrive;
    }

    private void OnDisable()
    {
        goalObjectPop.eventOnShow -= GoalObjectPop_eventOnShow;
        goalObjectPop.eventOnArrive -= GoalObjectPop_eventOnArrive;
    }

    private void GoalObjectPop_eventOnShow()
    {
        // An unassigned clip means that event plays no sound.
        if (audioClipOnSpawn == null)
        {
            return;
        }

        AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(audioClipOnSpawn, true, false);
    }

    private void GoalObjectPop_eventOnArrive()
    {
        if (audioClipOnArrive == null)
        {
            return;
        }

        AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(audioClipOnArrive, true, false);
    }
}
