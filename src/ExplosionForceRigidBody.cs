/*
 * Makes a tile's visual nudge away from an explosion and then spring back. When enabled, it
 * listens on ExplosionForceSignal if one was injected. Each signal that is in range gives a power
 * and a direction. A coroutine then waits a delay that grows with distance, eases the local
 * position out to the pushed target and eases it back to the rest position. A new push cancels the
 * one that is running, so only one animation is active at a time.
 */
using UnityEngine;
using System.Collections;
using Zenject;
using System;

public class ExplosionForceRigidBody : MonoBehaviour
{
	[Inject] MatchThreeSetting matchThreeSetting;
	[InjectOptional] ExplosionForceSignal explosionForceSignal;

	private Tile tile;

	private Coroutine coroutineApplyForce;

	private Vector2 originalPosition;

	/// <summary>
	/// Resets to the parent's origin and records that as the rest position the return animation
	/// goes back to.
	/// </summary>
	public void Init()
	{
		transform.localPosition = Vector2.zero;
		originalPosition = transform.localPosition;
	}

	#region MonoBehaviour

	private void Awake()
	{
		tile = GetComponentInParent<Tile>();
		Init();
	}

	private void OnEnable()
	{
		if(explosionForceSignal != null)
			explosionForceSignal.Listen(ApplyForce);
	}

	private void OnDisable()
	{
		if(explosionForceSignal != null)
			explosionForceSignal.Unlisten(ApplyForce);
	}

	#endregion

	private void ApplyForce(ExplosionForceData explosionForceData)
	{
		if (tile != null)
		{
			Vector2 targetPosition = new Vector2(tile.column, tile.row);

			float distance = Math.Abs (Vector2.Distance(explosionForceData.forcePosition, targetPosition));
			if(distance <= explosionForceData.range)
			{
				// Power falls linearly from 2 at the center to 1 at the edge, times the
				// multiplier; for example, range 3 at distance 1 gives ((3-1)/3+1)*1 ≈ 1.67.
				float power = (((explosionForceData.range - distance) / explosionForceData.range) + 1) * explosionForceData.forceMultiplier;

				Vector2 direction = Vector2.zero;
				if (explosionForceData.UseDirection)
				{
					direction = explosionForceData.direction;
				}
				else
				{
					direction = (targetPosition - explosionForceData.forcePosition).normalized;
					// The y component is flipped, so in local space the vertical push has the
					// opposite sign to the row difference.
					direction.y *= -1.0f;
				}

				// The distance is passed as the coroutine's range, which sets how long the push
				// waits before moving.
				StartApplyForceCoroutine(distance, power, direction);
			}
		}
	}

	#region Coroutines

	void StartApplyForceCoroutine(float range, float power, Vector2 direction)
	{
		StopApplyForceCoroutine();
		coroutineApplyForce = StartCoroutine(Coroutine_ApplyForcePosition(range, power, direction));
	}

	void StopApplyForceCoroutine()
	{
		if(coroutineApplyForce != null)
			StopCoroutine(coroutineApplyForce);
		coroutineApplyForce = null;
	}

	IEnumerator Coroutine_ApplyForcePosition(float range, float power, Vector2 direction)
	{
		WaitForSeconds waitForceDelay = new WaitForSeconds(matchThreeSetting.forceExplosionAnimationDelay);
		// Waits one delay per whole unit of distance past the first: distance 3 waits twice,
		// distance 2.5 also twice, and distance 1 or less not at all, so farther tiles move later.
		for(int i=1; i<range; i++)
		{
			yield return waitForceDelay;
		}

		float currTime = 0.0f;
		float animateTime = 0.0f;
		Vector2 currPosition = transform.localPosition;
		Vector2 targetPosition = originalPosition + (power * direction);

		// Limits the target's length from the parent origin to maxExplosionForceMagnitude.
		targetPosition = Vector2.ClampMagnitude(targetPosition, matchThreeSetting.maxExplosionForceMagnitude);

		while(currTime < 1.0f)
		{
			currTime += Time.deltaTime / matchThreeSetting.forceExplosionAnimationDuration;
			// Sine easing makes the outward move fast at first and slow near the target.
			animateTime = Mathf.Sin(currTime * Mathf.PI * 0.5f);
	
			if(currTime > 1.0f) currTime = 1.0f;

			transform.localPosition = Vector2.Lerp(currPosition, targetPosition, animateTime);
			yield return null;
		}

		currTime = 0.0f;
		while(currTime < 1.0f)
		{
			currTime += Time.deltaTime / matchThreeSetting.forceExplosionAnimationDuration;
			// Squared time makes the return start slowly and speed up.
			animateTime = currTime * currTime;
			if(currTime > 1.0f) currTime = 1.0f;

			transform.localPosition = Vector2.Lerp(targetPosition, originalPosition, animateTime);
			yield return null;
		}

		coroutineApplyForce = null;
	}

	#endregion
}
