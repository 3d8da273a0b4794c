/*
 * Drives an agent to random walkable tiles: once enabled it waits two seconds, then loops every
 * frame, and whenever auto search is on and the agent is idle and able to move it waits
 * DelayPerMove, picks a target from the controller, announces it through OnNextPathUpdated and
 * orders the move. Cancelling stops the loop and turns auto search off; ResetSearch restores the
 * Awake value and restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;
using Random = UnityEngine.Random;

[RequireComponent(typeof(PathfindingAgent))]
public class PathSeeker : MonoBehaviour
{
    [SerializeField]
    [Inject]
    private PathfindingController _pathfindingController;

    public delegate void NextPathUpdated(Vector3 nextPath);

    public event NextPathUpdated OnNextPathUpdated;

    private PathfindingAgent _pathAgent;

    public PathfindingAgent PathAgent
    {
        get { return _pathAgent; }
        private set { _pathAgent = value; }
    }

    public bool isAutoSearch = false;
    private bool defaultSearchValue;

    [SerializeField]
    private float DelayPerMove = 3f;

    private YieldInstruction delayCoroutine;
    private YieldInstruction delayFrameCoroutine = new WaitForEndOfFrame();

    private void Awake()
    {
        if (_pathAgent == null)
        {
            _pathAgent = GetComponent<PathfindingAgent>();
        }

        defaultSearchValue = isAutoSearch;
    }

    private IEnumerator StartSearch()
    {
        // DelayPerMove is read here once per start, so later changes apply only after the next
        // ResetSearch or re-enable.
        delayCoroutine = new WaitForSeconds(DelayPerMove);
        yield return new WaitForSeconds(2f);
        StartCoroutine(TryMove());
    }

    private void OnEnable()
    {
        StartCoroutine(StartSearch());
    }

    private void OnDisable()
    {
        // This also clears isAutoSearch, so re-enabling restarts the loop idle until ResetSearch
        // is called.
        CancelSearch();
    }

    public void ResetSearch()
    {
        isAutoSearch = defaultSearchValue;
        StopAllCoroutines();
        StartCoroutine(StartSearch());
    }

    public void CancelSearch()
    {
        isAutoSearch = false;
        StopAllCoroutines();
    }

    private IEnumerator TryMove()
    {
        while (true)
        {
            if (isAutoSearch)
            {
                if (!_pathAgent.IsMoving && _pathAgent.CanMove)
                {
                    yield return delayCoroutine;
                    SearchNewPath().Subscribe(target =>
                    {
                        // Vector3.zero means no target, so a walkable at the origin is never moved
                        // to, though the event still fires with it.
                        if (!target.Equals(Vector3.zero))
                        {
                            _pathAgent.MoveTo(target).Subscribe(b => { });
                        }
                    });
                }
                yield return delayFrameCoroutine;
            }
            yield return delayFrameCoroutine;
        }
    }

    private IObservable<Vector3> SearchNewPath()
    {
        // Runs synchronously on subscribe, emitting one target and then completing.
        return Observable.Create<Vector3>(obs =>
        {
            var target = Vector3.zero;
            if (_pathfindingController != null)
            {
                target = _pathfindingController.SearchNewPath();
            }

            if (OnNextPathUpdated != null)
            {
                OnNextPathUpdated.Invoke(target);
            }

            obs.OnNext(target);
            obs.OnCompleted();
            
            return Disposable.Empty;
        });
    }
}
