/*
 * Walks a character along a path found by the A* Seeker, one DOTween move per waypoint. A click
 * reported by TapPlayerController, or a direct MoveTo call, stops any running tween, flips the
 * fairy pivot toward the destination and requests a path. When the path returns, tweens are
 * chained from waypoint to waypoint and each one sets the character's facing. Update copies the
 * world position into the IsoTransform every frame, and the facing calculation reads that
 * position.
 */
using System;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using DG.Tweening;
using UnityEngine;
using Pathfinding;
using Vellaro.Extension;

namespace Fentaza.Dreamscapes.Environment
{
    [RequireComponent(typeof(IsoTransform))]
    [RequireComponent(typeof(Seeker))]
    public class WaypointAgent : MonoBehaviour
    {
        [SerializeField]
        private TapPlayerController tapPlayerController;
        /// <summary>
        /// A single instance is shared across all waypoints, so its 30-degree hold-off smooths the
        /// facing over the whole walk.
        /// </summary>
        private SimpleAgentDirection simpleAgentDirection;
        [SerializeField]
        private CharacterAnimatorFourDirection characterAnimator;
        [SerializeField]
        private Transform fairyPivot;

        private IsoTransform isoTransform;

        [SerializeField]
        private float speed = 2.5f;
        private Seeker seeker;

        /// <summary>
        /// The current waypoint tween, kept so that a new MoveTo can kill it.
        /// </summary>
        private Tweener moveTweener;

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public Seeker Seeker
        {
            get
            {
                if (seeker == null)
                {
                    seeker = GetComponent<Seeker>();
                }
                return seeker;
            }
        }

        public void MoveTo(Transform target, Action<Path> onPathComplete = null)
        {
            MoveTo(target.transform.position, onPathComplete);
        }

        public void MoveTo(Vector3 targetPos, Action<Path> onPathComplete = null)
        {
            // Killing the tween stops its OnComplete from firing, so the old path's chain of
            // tweens never continues.
            if (moveTweener != null)
                moveTweener.Kill();

            SetFairyPivot(targetPos);
            Debug.Log($"Target pos: {targetPos}");

            // The caller's callback runs before the agent starts its own tweens.
            Seeker.StartPath(transform.position, targetPos, p => { onPathComplete?.Invoke(p); OnPathComplete(p); });
            // Set before any tween starts, so the direction calls pick walk_ clips.
            characterAnimator.IsWalking = true;
        }

        #region Unity Functions

        private void Awake()
        {
            simpleAgentDirection = new SimpleAgentDirection();
            isoTransform = GetComponent<IsoTransform>();
            seeker = GetComponent<Seeker>();

            // References set in the Inspector take priority; the children are searched only when
            // those fields are empty.
            if (tapPlayerController == null)
            {
                tapPlayerController = GetComponentInChildren<TapPlayerController>();
            }

            if (characterAnimator == null)
            {
                characterAnimator = GetComponentInChildren<CharacterAnimatorFourDirection>();
            }
        }

        private void OnEnable()
        {
            tapPlayerController.OnIsoTransformClicked += OnTileClicked;
        }

        private void OnDisable()
        {
            tapPlayerController.OnIsoTransformClicked -= OnTileClicked;
        }

        private void Update()
        {
            // DOTween moves transform.position directly, so the iso position is refreshed from it
            // each frame.
            isoTransform.Position = Isometric.UnityToIsoSpace(transform.position);
        }

        #endregion

        private void SetFairyPivot(Vector3 targetPosition)
        {
            // The fairy pivot gets X scale -1 when the destination is to the right or level, and 1
            // otherwise.
            if (targetPosition.x >= transform.position.x)
            {
                fairyPivot.DOScaleX(-1, 0).Play();
            }
            else
            {
                fairyPivot.DOScaleX(1, 0).Play();
            }
        }

        private void OnTileClicked(IsoTransform target)
        {
            MoveTo(target.transform, null);
        }

        private void OnPathComplete(Path p)
        {
            // A failed path only logs and ends the walk; no tween starts.
            if (p.error)
            {
                Debug.Log(p.error);
                OnTargetReached();
                return;
            }

            int waypointCount = p.vectorPath.Count;

            AddMoveTweener(p, 0, waypointCount);
        }

        private void AddMoveTweener(Path p, int waypointIndex, int count)
        {
            Vector3 currentWaypoint = p.vectorPath[waypointIndex];
            Vector3 currentIsoWaypoint = Isometric.UnityToIsoSpace(currentWaypoint);

            // The tween is speed-based, so speed is in units per second rather than a duration. At
            // 2.5, a 5-unit leg takes 2 seconds.
            moveTweener = transform.DOMove(p.vectorPath[waypointIndex], speed)
                        .SetSpeedBased()
                        .SetEase(Ease.Linear);

            // Example with three waypoints: tweens run for indexes 0, 1 and 2. Only index 2, which
            // equals count - 1, ends in OnTargetReached.
            if (waypointIndex < count - 1)
            {
                moveTweener.OnComplete(() =>
                {
                    AddMoveTweener(p, ++waypointIndex, count);
                });
            }
            else
            {
                moveTweener.OnComplete(OnTargetReached);
            }

            // The facing uses the iso x and z plane, measured from the agent's current iso
            // position to the waypoint.
            Vector2 currentPoint = new Vector2(isoTransform.Position.x, isoTransform.Position.z);
            Vector2 targetPoint = new Vector2(currentIsoWaypoint.x, currentIsoWaypoint.z);

            characterAnimator.SetAnimationDirection(simpleAgentDirection.GetFourWayDirection(currentPoint, targetPoint));
            moveTweener.Play();
        }

        private void OnTargetReached()
        {
            characterAnimator.IsWalking = false;
            // Reapplies the last facing with IsWalking off, so the idle clip faces the way the
            // walk ended.
            characterAnimator.SetAnimationDirection(simpleAgentDirection.Direction);
            Debug.Log("TARGET REACHED");
        }
    }
}
