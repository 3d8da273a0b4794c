/*
 * Pauses this agent's pathfinding while a Slate cutscene plays: a start cancels the current search
 * and resets the path agent, and a stop resets the search. It also shows or hides the child
 * eight-direction animator object when the cutscene-begin event fires. The overridden
 * OnCutsceneStarted and OnCutsceneStopped are empty, so the base calls made from the handlers do
 * nothing here.
 */
using Pathfinding;
using Pathfinding.RVO;
using Slate;
using Fentaza.Dreamscapes.Cinematics.Manager;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;

public class PathfindingCutsceneListener: CutsceneEventListener
{
    PathSeeker _pathSeeker;
    AgentAnimation _agentAnimation;
    CharacterAnimatorEightDirection _characterAnimatorEightDirection;
    private bool isAutoSearchByDefault;

    private void Awake()
    {
        // The cutscene handlers use the PathSeeker without null checks, so it must be on this
        // object.
        if ( _pathSeeker == null) { _pathSeeker = GetComponent<PathSeeker>(); }
        _characterAnimatorEightDirection = gameObject.GetComponentInChildren<CharacterAnimatorEightDirection>();

        if (_pathSeeker != null) { isAutoSearchByDefault = _pathSeeker.isAutoSearch; }
    }

    public override void OnEnable()
    {
        SlateCutsceneEvent.OnCutsceneBeginEvent += SetActiveIsometricObject;
        base.OnEnable();
    }

    public override void CutsceneOnOnCutsceneStarted(Cutscene obj)
    {
        _pathSeeker.CancelSearch();
        _pathSeeker.PathAgent.Reset();
        base.OnCutsceneStarted();
    }

    public override void OnDisable()
    {
        SlateCutsceneEvent.OnCutsceneBeginEvent -= SetActiveIsometricObject;
        base.OnDisable();
    }
    public override void CutsceneOnOnCutsceneStopped(Cutscene obj)
    {
        _pathSeeker.ResetSearch();

        base.OnCutsceneStopped();
    }

	protected override void OnCutsceneStopped()
	{
	}

	protected override void OnCutsceneStarted()
	{
	}
    private void SetActiveIsometricObject(bool active)
    {
        // Needs a CharacterAnimatorEightDirection somewhere under this object.
        _characterAnimatorEightDirection.gameObject.SetActive(active);
    }
}
