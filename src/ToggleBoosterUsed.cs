/*
 * Raises one UnityEvent when the booster signal reports a booster and another when it reports
 * NONE. Listening happens only between OnEnable and OnDisable, so inactive objects ignore the
 * signal.
 */
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using UnityEngine.Events;

public class ToggleBoosterUsed : MonoBehaviour {

    [Zenject.Inject]
    private InGameBoosterActivatedSignal inGameBoosterActivatedSignal;

    public UnityEvent eventOnBoosterActivated;
    public UnityEvent eventOnBoosterDeactivated;

    protected virtual void OnEnable()
    {
        inGameBoosterActivatedSignal.Listen(HandleInGameBoosterActivated);
    }

    protected virtual void OnDisable()
    {
        inGameBoosterActivatedSignal.Unlisten(HandleInGameBoosterActivated);
    }

    private void HandleInGameBoosterActivated(BoosterType boosterType)
    {
        // Every value other than NONE counts as activated.
        if (boosterType != BoosterType.NONE)
        {
            if (eventOnBoosterActivated != null)
            {
                eventOnBoosterActivated.Invoke();
            }
        }
        else
        {
            if (eventOnBoosterDeactivated != null)
            {
                eventOnBoosterDeactivated.Invoke();
            }
        }
    }
}
