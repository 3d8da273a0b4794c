/*
 * Fires an Animator's On or Off trigger and records which one was fired last, so a repeated
 * request in the same direction sets no trigger. Because the state starts at DEFAULT, the first
 * request in either direction always fires.
 */
using UnityEngine;

/// <summary>
/// A wrapper to allow Animators to only allow one direction to finish before changing direction. 
/// </summary>
public class AnimatorOnOff : MonoBehaviour
{
    public enum AnimatorOnOffState { DEFAULT, ON, OFF }

    //***** Public variable *****//
    public Animator animator;

    public string onParameterName = "On";
    public string offParameterName = "Off";

    //***** Protected variable *****//
    protected AnimatorOnOffState currentState;

    void Awake()
    {
        // Falls back to an Animator on the same GameObject when none was assigned.
        if (this.animator == null)
            this.animator = this.GetComponent<Animator>();
    }

    public void Animate(bool on)
    {
        if (this.animator == null)
        {
            return;
        }

        if(on)
        {
            // For example, Animate(true), Animate(true), Animate(false) sets On once and then Off
            // once.
            if (this.currentState != AnimatorOnOffState.ON)
            {
                this.animator.SetTrigger(this.onParameterName);
                this.currentState = AnimatorOnOffState.ON;
            }
        }
        else
        {
            if (this.currentState != AnimatorOnOffState.OFF)
            {
                this.animator.SetTrigger(this.offParameterName);
                this.currentState = AnimatorOnOffState.OFF;
            }
        }
    }

    public void SetSpeed(float speed)
    {
        this.animator.speed = speed;
    }
}
