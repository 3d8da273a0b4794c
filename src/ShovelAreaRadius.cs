/*
 * An explosion that clears grid cells within a grid-distance range of a center cell, ring by ring
 * outward, with a pause between rings. Explode adds this radius to the shared expRadiuses list and
 * starts the Exploding coroutine. Exploding sets the ON_EXPLODE state, gathers cells, fires a
 * force signal, despawns the cells in order of distance, and then calls FinishExploding.
 */
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class ShovelAreaRadius : ExplosionRadius
{
	[Inject] private MatchThreeSpecialSetting _specialSetting;

	public  void Explode(GridTile grid, int range)
	{
		// The first call marks this radius as exploded and registers it in expRadiuses. Later
		// calls still start the coroutine.
		if (!isExploded)
		{
			isExploded = true;
			isAlive    = true;
			if (expRadiuses == null)
			{
				expRadiuses = new List<ExplosionRadius>();
			}

			if (!expRadiuses.Contains(this))
			{
				expRadiuses.Add(this);
			}
		}

		StartCoroutine(Exploding(grid, range));
	}

	protected IEnumerator Exploding(GridTile grid, int range)
	{
		_gameController.ChangeGameState(GameState.ON_EXPLODE);
		_dynamicPoolManager.SpawnObject(explosionParticle, this.transform.position);
		var        waitExplosionDelay = new WaitForSeconds(_matchThreeSetting.explodeDelay);
		Vector2    pointA            = this.transform.position;
		// These lines build a box reaching range tile gaps in each direction. With range 3 and a
		// gap of (1, 1), it spans ±3 units. Abs keeps the corners correct if the gap is negative.
		pointA.x -= Mathf.Abs(_matchThreeSetting.tileGap.x * range);
		pointA.y += Mathf.Abs(_matchThreeSetting.tileGap.y * range);
		Vector2 pointB = this.transform.position;
		pointB.x += Mathf.Abs(_matchThreeSetting.tileGap.x * range);
		pointB.y -= Mathf.Abs(_matchThreeSetting.tileGap.y * range);
		var                cols            = Physics2D.OverlapAreaAll(pointA, pointB, (int)_matchThreeSetting.gridMask);
		var                colLength       = cols.Length;
		List<GridTile>     affectedGrid    = new List<GridTile>();
		for (var a = 0; a < colLength; a++)
		{
			var gr = cols[a].GetComponent<GridTile>();
			// The box is only a coarse filter. The grid-distance check decides which cells count.
			if (gr != null && grid.GetGridDistance(gr) <= range)
			{
				affectedGrid.Add(gr);
			}
		}

		if (explosionForceSignal != null)
		{
			// The force signal's radius is range + 2, which is 5 for range 3.
			explosionForceSignal.Fire(new ExplosionForceData((range + 2), grid.column, grid.row, _specialSetting.areaBombForceMultiplier));
		}

		var gridCount = affectedGrid.Count;
		// Ring 0 is the center cell. Range 3 gives 4 rings with a delay after each one.
		for (var i = 0; i <= range; i++)
		{
			// c only advances when nothing is removed, because RemoveAt shifts the next item into
			// slot c.
			for (var c = 0; c < affectedGrid.Count;)
			{
				if (grid.GetGridDistance(affectedGrid[c]) == i)
				{
					// An occupied cell despawns its tile, and an empty cell despawns itself.
					if (affectedGrid[c].HasTile())
					{
						affectedGrid[c].tile.Despawn(expData, true, false, true, NeighbourDirection.SELF);
					}
					else
					{
						affectedGrid[c].Despawn(true);
					}

					affectedGrid.RemoveAt(c);
				}
				else
				{
					c++;
				}
			}

			yield return waitExplosionDelay;
		}

		FinishExploding();
		yield return null;
	}
}
