/*
 * Turns left-button clicks into player move requests. Activate listens for presses, throttled by
 * InputRate. Each accepted press then listens for the release. A release at the exact press
 * position, away from any UI, is raycast onto the Pathable layer. A hit fires the movement signal
 * with the world point.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Dreamscapes;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
	public class PlayerMovementController : MonoBehaviour, IActivatable, IDeactivatable
	{
		[Inject] DataSettings dataSettings;
		[Inject] SignalPlayerMovement signalPlayerMovement;
		DateTimeOffset mouseDownTime;
		IDisposable onDownDisposable;
		IDisposable onUpDisposable;
		Vector3 downPosition = Vector3.zero;
		
		public void Activate()
		{
			// Keeps a press only if it comes more than InputRate seconds after the last kept one.
			// With 0.25, a press 0.1s after the previous is ignored. The default mouseDownTime
			// lets the first press through.
			onDownDisposable =
				this
					.UpdateAsObservable()
					.Where(x => Input.GetMouseButtonDown(0))
					.Timestamp()
					.Where(x => x.Timestamp > mouseDownTime.AddSeconds(dataSettings.InputRate))
					.Subscribe(OnDown);
		}
		public void Deactivate()
		{
			if(onDownDisposable != null)
				onDownDisposable.Dispose();
			
			if(onUpDisposable != null)
				onUpDisposable.Dispose();
		}

		public void TeleportTo(Vector3 isoPos)
		{
			GetComponent<Assets.UltimateIsometricToolkit.Scripts.Core.IsoTransform>().Position = isoPos;
		}

		/// <summary>
		/// Disposes the previous release subscription so only one is live. That subscription stays
		/// active after a release until the next accepted press.
		/// </summary>
		void OnDown(Timestamped<Unit> ts)
		{
			mouseDownTime = ts.Timestamp;
			downPosition = Input.mousePosition;
			
			if(onUpDisposable != null)
				onUpDisposable.Dispose();
			
			onUpDisposable =
				this
					.UpdateAsObservable()
					.Where(x => Input.GetMouseButtonUp(0))
					.Select(x => Input.mousePosition)
					.Subscribe(OnUp);
		}

		void OnUp(Vector3 targetPos)
		{
			// Screen positions must match exactly, so any pointer movement between press and
			// release cancels the move. So does a release over a UI object.
			if(!targetPos.Equals(downPosition) || EventSystem.current.IsPointerOverGameObject())
				return;
			
			AttemptMove(targetPos);
		}
		void AttemptMove(Vector3 targetPos)
		{
			var ray = Camera.main.ScreenPointToRay(targetPos);
			RaycastHit hit;

			// Only colliders on the layer named Pathable count.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Pathable")))
			{
				signalPlayerMovement.Fire(hit.point);
			}
		}

		[Serializable]
		public class DataSettings
		{
			[SerializeField] LayerMask layerMask;
			[SerializeField] float inputRate = 0.25f;

			public float InputRate { get { return inputRate; } }
			public LayerMask LayerMask { get { return layerMask; } }
		}
	}
}
