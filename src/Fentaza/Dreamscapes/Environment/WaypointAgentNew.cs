/*
 * Walks a character along A* paths. MoveTo or a movement signal requests a path from the Seeker.
 * The result is followed waypoint by waypoint with chained speed-based DOTween moves on the
 * transform. Update copies the transform into the IsoTransform each frame. The walk ends by
 * stopping the walking animation, clearing IsMoving and raising OnWalkEnd, which also happens when
 * the path fails.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Pathfinding;
using UnityEngine;
using System;
using Dreamscapes;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Zenject;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes.Environment
{
	[RequireComponent(typeof(IsoTransform))]
	[RequireComponent(typeof(Seeker))]
	public class WaypointAgentNew : MonoBehaviour , ICharacterWalk
	{
		public UnityEngine.Events.UnityEvent OnPlayerStartMoving, OnPlayerStopMoving;
		SimpleAgentDirection simpleAgentDirection;
		[Inject] SignalPlayerMovement signalPlayerMovement;

		[SerializeField] CharacterAnimator characterAnimator;
		[SerializeField] float speed = 2.5f;
		[SerializeField] Transform fairyPivot;
		IsoTransform isoTransform;
		Seeker seeker;
		Tweener moveTweener;
		public GameObject Sphere;

		public bool IsMoving { get; private set; }
		public UnityEngine.Events.UnityEvent OnWalkBegin { get { return OnPlayerStartMoving; } set { OnPlayerStartMoving = value; } }
		public UnityEngine.Events.UnityEvent OnWalkEnd { get { return OnPlayerStopMoving; } set { OnPlayerStopMoving = value; } }

		public float Speed { get { return speed; } set { speed = value; } }

		public Seeker Seeker
		{
			get{
				if(seeker == null)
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

		/// <summary>
		/// Kills the current tween so two paths never move the transform at once. IsMoving and the
		/// walk-begin event are set right away, before the path result arrives. When the path
		/// arrives, the caller's callback runs before the walk starts.
		/// </summary>
		public void MoveTo(Vector3 targetPos, Action<Path> onPathComplete = null)
		{
			if(moveTweener != null)
			{
				moveTweener.Kill();
			}

			SetFairyPivot(targetPos);
			
			this.Seeker.StartPath(transform.position, targetPos, (p) => {
				if(onPathComplete != null)
				{
					onPathComplete(p);
				}
				
				OnPathComplete(p);
		    });

			IsMoving = true;
			characterAnimator.IsWalking = true;
			OnWalkBegin.Invoke();
		}

	    void Awake ()
	    {
			simpleAgentDirection = new SimpleAgentDirection();
			isoTransform = GetComponent<IsoTransform>();
			seeker = GetComponent<Seeker>();

			if(characterAnimator == null)
			{
				characterAnimator = GetComponentInChildren<CharacterAnimator>();
			}
		}
		
		void OnEnable()
		{
			signalPlayerMovement.Listen(OnSignalPlayerMovement);
		}
		void OnDisable()
		{
			signalPlayerMovement.Unlisten(OnSignalPlayerMovement);
		}

		/// <summary>
		/// Tweens move the Unity transform, so the iso position is recomputed from it every frame.
		/// </summary>
		void Update()
		{
			isoTransform.Position = Isometric.UnityToIsoSpace(transform.position);
		}

		/// <summary>
		/// Flips the pivot to x scale -1 when the target is at or to the right of the agent, and to
		/// 1 otherwise. A zero duration applies the flip at once.
		/// </summary>
		void SetFairyPivot(Vector3 targetPosition)
		{
			if(targetPosition.x >= transform.position.x)
			{
				fairyPivot.DOScaleX(-1, 0).Play();
			}
			else
			{
				fairyPivot.DOScaleX(1, 0).Play();
			}
		}
		void OnSignalPlayerMovement(Vector3 position)
		{
			MoveTo(position);
		}

		/// <summary>
		/// A failed path ends the walk at once, so the animator and IsMoving never stay in the
		/// walking state.
		/// </summary>
		void OnPathComplete (Path p)
		{
			if(p.error)
			{
				Debug.Log(p.error);
				OnTargetReached();
				return;
			}
			

			int count = p.vectorPath.Count;
			AddMoveTweener(p, 0, count);
		}
		
		/// <summary>
		/// Builds one tween per waypoint and starts the next on completion. With 3 waypoints the
		/// indices run 0, 1, 2, and index 2 calls OnTargetReached. SetSpeedBased makes speed a rate
		/// in units per second rather than a duration.
		/// </summary>
		void AddMoveTweener(Path p, int waypointIndex, int count)
		{
			 var targetPosition  = p.vectorPath[waypointIndex];
			
			moveTweener = transform.DOMove(targetPosition, speed)
				.SetSpeedBased()
				.SetEase(Ease.Linear);

			if(waypointIndex < count - 1)
			{
				moveTweener.OnComplete(()=> {
					AddMoveTweener(p, waypointIndex+=1, count);
				});
			}
			else
			{
				moveTweener.OnComplete(OnTargetReached);
			}
			
			// The facing is taken from the current position toward this waypoint, in 2D.
			characterAnimator.SetAnimationDirection(simpleAgentDirection.GetEightWayDirection((Vector2)transform.position, (Vector2)targetPosition));
			moveTweener.Play();
		}

		/// <summary>
		/// Restores the facing held by simpleAgentDirection and then raises OnWalkEnd.
		/// </summary>
		void OnTargetReached()
		{
			characterAnimator.IsWalking = false;
			characterAnimator.SetAnimationDirection(simpleAgentDirection.Direction);
			IsMoving = false;
			OnWalkEnd.Invoke();
		}
	}
}
