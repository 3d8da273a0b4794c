using Slate;
using UnityEngine;

/// <summary>
/// Different from Director where this will be called in the context of
/// Cutscene for special usage and support case
/// </summary>
public class CutsceneEventListener : MonoBehaviour {

    /// <summary>
    /// Overrides must call base, or the static Cutscene events stay subscribed after disable.
    /// </summary>
    public virtual void OnEnable()
    {
        Cutscene.OnCutsceneStopped += CutsceneOnOnCutsceneStopped;
        Cutscene.OnCutsceneStarted += CutsceneOnOnCutsceneStarted;
    }

    public virtual void CutsceneOnOnCutsceneStarted(Cutscene obj)
    {
        
    }

    public virtual void OnDisable()
    {
        Cutscene.OnCutsceneStopped -= CutsceneOnOnCutsceneStopped;
        Cutscene.OnCutsceneStarted -= CutsceneOnOnCutsceneStarted;
    }

    public virtual void CutsceneOnOnCutsceneStopped(Cutscene obj)
    {
        
    }

    /// <summary>
    /// Hooks for subclasses; the stopped and started handlers above do not call them by default.
    /// </summary>
    protected virtual void OnCutsceneStopped()
    {

    }

    protected virtual void OnCutsceneStarted()
    {

    }
}
