/*
 * Faces the fairy pivot left or right by flipping its X scale whenever the pathfinding agent
 * reports its next step; the agent is taken from this object if unassigned, and its events are
 * subscribed only while enabled.
 */
using DG.Tweening;
using UnityEngine;

public class FairyPivotSetter : MonoBehaviour
{
    [SerializeField]
    private Transform _fairyPivot;
    [SerializeField]
    private Transform _parentTransform;
    [SerializeField]
    private PathfindingAgent _pathAgent;

    private void Awake()
    {
        if (_pathAgent == null)
        {
            _pathAgent = GetComponent<PathfindingAgent>();
        }
    }

    private void OnEnable()
    {
        _pathAgent.OnMoveStartedEvent += OnMoveStarted;
        _pathAgent.OnUpdateNextStepEvent += OnUpdateMoveStep;
        _pathAgent.OnMoveCompletedEvent += OnMoveCompleted;
    }

    private void OnDisable()
    {
        _pathAgent.OnMoveStartedEvent -= OnMoveStarted;
        _pathAgent.OnUpdateNextStepEvent -= OnUpdateMoveStep;
        _pathAgent.OnMoveCompletedEvent -= OnMoveCompleted;
    }

    private void OnMoveStarted()
    {
    }

    private void OnUpdateMoveStep(Vector3 from, Vector3 nextStep)
    {
        SetFairyPivot(nextStep);
    }

    private void OnMoveCompleted()
    {
    }

    private void SetFairyPivot(Vector3 targetPosition)
    {
        // A step level with or right of the parent gives -1 and one to its left gives 1; the
        // zero-duration tween applies at once, and both branches set magnitude 1.
        if (targetPosition.x >= _parentTransform.position.x)
        {
            _fairyPivot.DOScaleX(-1f, 0f).Play();
        }
        else
        {
            _fairyPivot.DOScaleX(1f, 0f).Play();
        }
    }
}
