/*
 * Drives a CharacterAnimator from a PathfindingAgent's movement events. Walking turns on when a
 * move starts, and each path step sets one of eight facing directions from the step's start and
 * end points. On completion, walking stops and the direction held by the direction helper is
 * applied. A finished teleport cutscene sets the facing directly, and Awake resolves both
 * components before the handlers use them.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Environment;
using UnityEngine;

[RequireComponent(typeof(PathfindingAgent))]
public class AgentAnimation : MonoBehaviour
{
    [SerializeField] private PathfindingAgent _pathAgent;
    private SimpleAgentDirection _simpleAgentDirection;
    [SerializeField] private CharacterAnimator _agentAnimator;

    /// <summary>
    /// Each subscription here is mirrored in OnDisable, so the static teleport event keeps no
    /// reference to a disabled or destroyed component.
    /// </summary>
    private void OnEnable()
    {
        TeleportCutsceneEvent.OnTeleportPlayerCompleted += TeleportCutsceneEventOnOnTeleportPlayerCompleted;
        this._pathAgent.OnMoveStartedEvent += OnMoveStarted;
        this._pathAgent.OnUpdateNextStepEvent += OnUpdateMoveStep;
        this._pathAgent.OnMoveCompletedEvent += OnMoveCompleted;
    }

    private void OnDisable()
    {
        TeleportCutsceneEvent.OnTeleportPlayerCompleted -= TeleportCutsceneEventOnOnTeleportPlayerCompleted;
        this._pathAgent.OnMoveStartedEvent -= OnMoveStarted;
        this._pathAgent.OnUpdateNextStepEvent -= OnUpdateMoveStep;
        this._pathAgent.OnMoveCompletedEvent -= OnMoveCompleted;
    }

    private void OnMoveStarted()
    {
        _agentAnimator.IsWalking = true;
    }

    private void OnUpdateMoveStep(Vector3 from, Vector3 nextStep)
    {
        // The direction is recomputed for every step, so the facing follows each turn of the path
        // rather than only the overall heading.
        _agentAnimator.SetAnimationDirection(_simpleAgentDirection.GetEightWayDirection(from, nextStep));
    }

    private void OnMoveCompleted()
    {
        _agentAnimator.IsWalking = false;
        // Once walking stops, the animator is given the helper's stored Direction, so the idle
        // pose keeps a facing.
        _agentAnimator.SetAnimationDirection(_simpleAgentDirection.Direction);
    }

    private void TeleportCutsceneEventOnOnTeleportPlayerCompleted(Fentaza.Dreamscapes.Direction targetdir)
    {
        _agentAnimator.SetAnimationDirection(targetdir);
    }

    private void Awake()
    {
        // A reference assigned in the inspector wins; GetComponent is only the fallback, and with
        // no animator found the component disables itself.
        if (this._agentAnimator == null)
        {
            this._agentAnimator = GetComponent<CharacterAnimator>();
        }

        if (this._agentAnimator == null)
        {
            this.enabled = false;
        }

        if (this._pathAgent == null)
        {
            this._pathAgent = GetComponent<PathfindingAgent>();
        }

        // The direction helper is a plain object created per component and is never serialized.
        this._simpleAgentDirection = new SimpleAgentDirection();
    }
}
