/*
 * A cross-shaped explosion that sends four StripeBombRadius pieces up, down, left and right from a
 * target grid cell. The three-argument Explode adds the special settings' area delay. The
 * four-argument Explode registers this radius once, moves it onto the grid and starts Exploding,
 * which runs OnExplode. OnExplode sets ON_EXPLODE, spawns and fires the four directional pieces,
 * and calls FinishExploding.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

public class ShovelStripeRadius : ExplosionRadius
{
	public GameObject stripeBombRadiusPrefab;

	[Inject] private MatchThreeSpecialSetting      _specialSetting;
	[Inject] private MatchPoolAudioControlSystem   matchPoolAudioController;

	public override void Explode(ExplosiveTile explosionData, GridTile grid, Tile swapPair)
	{
		Explode(explosionData, grid, swapPair, _specialSetting.areaEnableDelay);
	}

	protected override IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay)
	{
		// The cast passes null through, and any non-stripe ExplosiveTile would throw
		// InvalidCastException.
		yield return OnExplode((StripeExplosiveTile)explosionData, null, grid, useDelay);
	}

	public IEnumerator OnExplode(StripeExplosiveTile stripe, Tile swapPair, GridTile targetGrid, bool useDelay)
	{
		_gameController.ChangeGameState(GameState.ON_EXPLODE);
		// The stripe's own grid is used only when no target grid is given. The shovel path always
		// provides one.
		if (targetGrid == null)
		{
			targetGrid = stripe.grid;
		}

		Vector3 dir1 = new Vector3(0, 1);
		Vector3 dir2 = new Vector3(0, -1);
		Vector3 dir3 = new Vector3(-1, 0);
		Vector3 dir4 = new Vector3(1, 0);

		var exp1 = SummonStripeRadius(dir1);
		var exp2 = SummonStripeRadius(dir2);
		var exp3 = SummonStripeRadius(dir3);
		var exp4 = SummonStripeRadius(dir4);
		// Only the up and down pieces get the target grid as an exception. The left and right
		// pieces do not.
		exp1.AddExceptionGrid(targetGrid);
		exp2.AddExceptionGrid(targetGrid);

		exp1.Explode(targetGrid, swapPair, useDelay);
		exp2.Explode(targetGrid, swapPair, useDelay);
		exp3.Explode(targetGrid, swapPair, useDelay);
		exp4.Explode(targetGrid, swapPair, useDelay);

		// FinishExploding runs right after the four pieces are started and does not wait for them.
		FinishExploding();

		yield return null;
	}

	public override void Explode(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay)
	{
		if (!isExploded)
		{
			isExploded = true;
			isAlive    = true;
			if (expRadiuses == null)
			{
				expRadiuses = new List<ExplosionRadius>();
			}

			// Here the coroutine starts only when this radius is first added to expRadiuses.
			if (!expRadiuses.Contains(this))
			{
				expRadiuses.Add(this);
				// The radius moves onto the grid first, so the pieces spawned from
				// this.transform.position start at that cell.
				this.transform.position = grid.transform.position;
				StartCoroutine(Exploding(explosionData, grid, useDelay));
			}
		}
	}

	public StripeBombRadius SummonStripeRadius(Vector3 dir, bool explodeDirectly = true)
	{
		StripeBombRadius r = _dynamicPoolManager.SpawnObject(stripeBombRadiusPrefab, this.transform.position)
			.GetComponent<StripeBombRadius>();

		r.ReInit();
		// The same explodeDirectly value goes to both the stripe reset and the direction setup.
		r.ReInitStripe(explodeDirectly);
		r.SetDirection(dir, explodeDirectly);
		return r;
	}
}
