/*
 * MoveTo asks the Seeker for a path from the current Unity position and, on success, chains one
 * linear tween per waypoint from index 1, skipping the path's start point; each tween's completion
 * starts the next. moveTweener and moveObserver hold the single move in flight, so a new MoveTo,
 * TeleportTo, StopProccess or Reset ends the previous move with false. Finish clears that state,
 * raises the completion event and hands the result to the observer once. While moving, Update
 * copies the tweened transform back into iso space.
 */
using System;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using DG.Tweening;
using Pathfinding;
using UniRx;
using UnityEngine;

/// <summary>
/// Walks an isometric object to a destination in iso space along a Seeker path, one speed-based
/// move per waypoint. The step events give Unity-space points.
/// </summary>
[RequireComponent(typeof(IsoTransform))]
[RequireComponent(typeof(Seeker))]
public class PathfindingAgent : MonoBehaviour
{
    public event Action OnMoveStartedEvent;
    public event Action<Vector3, Vector3> OnUpdateNextStepEvent;
    public event Action OnMoveCompletedEvent;

    [SerializeField]
    private float speed = 2f;

    [SerializeField]
    private bool canMove = true;

    private Tweener moveTweener;
    private IObserver<bool> moveObserver;

    public bool IsMoving { get; private set; }

    public bool CanMove
    {
        get { return canMove; }
        set { canMove = value; }
    }

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    /// <summary>
    /// Emits true on arrival, false when the path fails or the move is stopped first.
    /// </summary>
    public IObservable<bool> MoveTo(Vector3 isoDestination)
    {
        // The walk starts only when the observable is subscribed, and again at each subscription;
        // disposing the subscription does not stop it.
        return Observable.Create<bool>(observer =>
        {
            StopProccess();
            moveObserver = observer;
            IsMoving = true;
            if (OnMoveStartedEvent != null)
            {
                OnMoveStartedEvent();
            }

            // The Seeker works in Unity space, so the destination is converted first; the path
            // callback may come in a later frame.
            GetComponent<Seeker>().StartPath(transform.position, Isometric.IsoToUnitySpace(isoDestination), path =>
            {
                if (path.error)
                {
                    Finish(false);
                    return;
                }

                MoveToWaypoint(path, 1);
            });
            return Disposable.Empty;
        });
    }

    public void TeleportTo(Vector3 isoPosition)
    {
        StopProccess();
        GetComponent<IsoTransform>().Position = isoPosition;
    }

    public void StopProccess()
    {
        // Killing the tween without completing it keeps its OnComplete from starting the next
        // waypoint.
        if (moveTweener != null)
        {
            moveTweener.Kill();
            moveTweener = null;
        }

        // Only a move still running reports false, so calling this when idle raises no events.
        if (IsMoving)
        {
            Finish(false);
        }
    }

    public void Reset()
    {
        StopProccess();
    }

    private void Update()
    {
        // The tweens move the Unity transform, so the iso position follows it while walking.
        if (IsMoving)
        {
            GetComponent<IsoTransform>().Position = Isometric.UnityToIsoSpace(transform.position);
        }
    }

    private void MoveToWaypoint(Path path, int index)
    {
        if (index >= path.vectorPath.Count)
        {
            Finish(true);
            return;
        }

        Vector3 waypoint = path.vectorPath[index];
        if (OnUpdateNextStepEvent != null)
        {
            OnUpdateNextStepEvent(transform.position, waypoint);
        }

        // Speed-based, so the second argument is units per second: a 4-unit leg at speed 2 takes 2
        // seconds.
        moveTweener = transform.DOMove(waypoint, speed)
            .SetSpeedBased()
            .SetEase(Ease.Linear)
            .OnComplete(() => MoveToWaypoint(path, index + 1));
        moveTweener.Play();
    }

    private void Finish(bool isReached)
    {
        IsMoving = false;
        moveTweener = null;
        if (OnMoveCompletedEvent != null)
        {
            OnMoveCompletedEvent();
        }

        // The observer is cleared before OnNext, so a subscriber that starts a new MoveTo from the
        // callback keeps its own observer.
        var observer = moveObserver;
        moveObserver = null;
        if (observer != null)
        {
            observer.OnNext(isReached);
            observer.OnCompleted();
        }
    }
}
