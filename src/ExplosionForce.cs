/*
 * Wraps an explosion's center and reach in ExplosionForceData and broadcasts it through
 * ExplosionForceSignal, so each listening receiver can push itself. The struct also carries an
 * optional fixed direction and a power multiplier, which are zero and 1 by default and so have no
 * effect.
 */
using UnityEngine;
using Zenject;

public class ExplosionForce
{
	[Inject] ExplosionForceSignal explosionForceSignal;

	public void ApplyForce(float range, Vector2 forcePosition)
	{
		explosionForceSignal.Fire(new ExplosionForceData (range, forcePosition));
	}
}

public struct ExplosionForceData
{
	public float range;
	public Vector2 forcePosition;
	public Vector2 direction;
	public float forceMultiplier;

	public ExplosionForceData(float range, Vector2 forcePosition)
	{
		this.range = range;
		this.forcePosition = forcePosition;
		this.direction = Vector2.zero;
		this.forceMultiplier = 1f;
	}

	/// <summary>
	/// Grid coordinates become the force position as (column, row), the same layout receivers use
	/// when they build their own position from their tile.
	/// </summary>
	public ExplosionForceData(float range, int column, int row)
	{
		this.range = range;
		this.forcePosition = new Vector2(column, row);
		this.direction = Vector2.zero;
		this.forceMultiplier = 1f;
	}

	/// <summary>
	/// A stronger (or weaker) push: the receivers' power is multiplied by forceMultiplier.
	/// </summary>
	public ExplosionForceData(float range, int column, int row, float forceMultiplier)
		: this (range, column, row)
	{
		this.forceMultiplier = forceMultiplier;
	}

	public ExplosionForceData(float range, Vector2 forcePosition, Vector2 direction) 
		: this (range, forcePosition)
	{
		this.direction = direction;
	}

	public ExplosionForceData(float range, int column, int row, Vector2 direction) 
		: this (range, column, row)
	{
		this.direction = direction;
	}

	/// <summary>
	/// True for any direction other than zero; receivers then push along it instead of away from
	/// the center.
	/// </summary>
	public bool UseDirection
	{
		get
		{
			return !direction.Equals(Vector2.zero);
		}
	}
}
