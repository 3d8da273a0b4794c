/*
 * Plays animator triggers when a booster turns on or off: it hooks the inherited activation and
 * deactivation events while enabled and fires the configured trigger names.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ToggleBoosterUsedAnimator : ToggleBoosterUsed
{
    private Animator _animator;
    /// <summary>
    /// These names must match trigger parameters in the Animator controller.
    /// </summary>
    public string triggerOnParameterName = "Trigger-Enter";
    public string triggerOffParameterName = "Trigger-Exit";

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    protected override void OnEnable()
    {
        // The base enable runs first and these handlers are added after it; OnDisable removes
        // them, so re-enabling does not stack them.
        base.OnEnable();
        eventOnBoosterActivated.AddListener(HandleBoosterActivated);
        eventOnBoosterDeactivated.AddListener(HandleBoosterDeactivated);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        eventOnBoosterActivated.RemoveListener(HandleBoosterActivated);
        eventOnBoosterDeactivated.RemoveListener(HandleBoosterDeactivated);
    }

    private void HandleBoosterActivated()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(triggerOnParameterName);
        }
    }

    private void HandleBoosterDeactivated()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(triggerOffParameterName);
        }
    }
}
