/*
 * Fires a stripe bomb as pooled beams: two opposite beams along the stripe's axis. Explode passes
 * the stripe enable delay to the base class, whose Exploding or ExplodingSwap hooks lead to
 * OnExplode. A swap with another stripe adds two cross beams, so a row and a column clear
 * together. A swap with an area bomb adds cross beams and beams through the four neighbouring
 * cells, fired in two timed waves. FinishExploding closes every path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using DG.Tweening;

public class StripeBombController : ExplosionRadius {

    [Inject]
    private MatchThreeSpecialSetting _specialSetting;
    [Inject]
    private MatchPoolAudioControlSystem matchPoolAudioController;

    public GameObject stripeBombRadiusPrefab;

    public override void Explode(ExplosiveTile explosionData, GridTile grid, Tile swapPair)
    {
        // The stripe enable delay from settings is the only thing this adds to the base call.
        base.Explode(explosionData, grid, swapPair, _specialSetting.stripeEnableDelay);
    }

    protected override IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay)
    {
        // The cast requires a StripeExplosiveTile; any other explosive type throws
        // InvalidCastException here.
        yield return OnExplode((StripeExplosiveTile)explosionData, null, grid , useDelay);
    }

    protected override IEnumerator ExplodingSwap(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay)
    {
        yield return OnExplode((StripeExplosiveTile)explosionData, swapPair,  grid ,useDelay);
    }

    public IEnumerator OnExplode(StripeExplosiveTile stripe, Tile swapPair, GridTile targetGrid, bool useDelay)
    {
        // Puts the game into ON_EXPLODE before any beam spawns.
        _gameController.ChangeGameState(GameState.ON_EXPLODE);

        // Without an explicit target, the beams start from the stripe's own cell.
        if (targetGrid == null)
        {
            targetGrid = stripe.grid;
        }

        // Any direction other than HORIZONTAL fires up and down; horizontal stripes fire left and
        // right.
        var stripeDir1 = Vector3.up;
        var stripeDir2 = Vector3.down;

        if (stripe.StripeDirection == StripeDirection.HORIZONTAL)
        {
            stripeDir1 = Vector3.left;
            stripeDir2 = Vector3.right;
        }

        var stripeBombRadius1 = SummonStripeRadius(stripeDir1, true);
        var stripeBombRadius2 = SummonStripeRadius(stripeDir2, true);

        // Only the second beam lists the target cell as an exception; the first beam keeps it.
        stripeBombRadius2.AddExceptionGrid(targetGrid);

        if (swapPair != null)
        {
            if (swapPair is StripeExplosiveTile)
            {
                StripeExplosiveTile stripeSwapPair = (StripeExplosiveTile)swapPair;
                // Flagged as exploded; its own beams are the two summoned below.
                stripeSwapPair.isExploded = true;

                // The partner's beams run across the first stripe's axis, giving one full row
                // and one full column.
                if (stripe.StripeDirection == StripeDirection.VERTICAL)
                {
                    stripeDir1 = Vector3.left;
                    stripeDir2 = Vector3.right;
                }
                else
                {
                    stripeDir1 = Vector3.up;
                    stripeDir2 = Vector3.down;
                }

                var stripePairBombRadius1 = SummonStripeRadius(stripeDir1, true);
                // The cross beams also exclude the target cell, which leaves that cell to the
                // first main beam alone.
                stripePairBombRadius1.AddExceptionGrid(targetGrid);

                var stripePairBombRadius2 = SummonStripeRadius(stripeDir2, true);
                stripePairBombRadius2.AddExceptionGrid(targetGrid);

                stripeSwapPair.Disappear(true, false);
                // All four beams fire in the same frame, each with the first stripe as the source.
                stripeBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
                stripeBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
                stripePairBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
                stripePairBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
            }
            else if (swapPair is ExplosiveTile && ((ExplosiveTile)swapPair).ExplosiveData.explosiveType == ExplosiveType.AREA)
            {
                ExplosiveTile expareaTile = (ExplosiveTile)swapPair;

                if (stripe.stripeAreaGrid != null)
                {
                    // The combo centres on stripeAreaGrid when it is set, and every beam below is
                    // built around that cell.
                    targetGrid = stripe.stripeAreaGrid;
                }

                // The extra beams run across the stripe's axis. Further down they are placed in
                // the opposite wave from the main beams, so each wave fires its own centre line.
                if (stripe.StripeDirection == StripeDirection.VERTICAL)
                {
                    stripeDir1 = Vector3.left;
                    stripeDir2 = Vector3.right;
                }
                else
                {
                    stripeDir1 = Vector3.up;
                    stripeDir2 = Vector3.down;
                }

                var extraBombRadius1 = SummonStripeRadius(stripeDir1, true);
                extraBombRadius1.AddExceptionGrid(targetGrid);

                var extraBombRadius2 = SummonStripeRadius(stripeDir2, true);
                extraBombRadius2.AddExceptionGrid(targetGrid);

                // Each existing neighbour gets two beams running across its offset: the cells
                // above and below get left and right beams, and the cells to the left and right
                // get up and down beams. With the centre beams this clears three rows and three
                // columns. At a board edge, the missing neighbour's beams are skipped.
                GridTile neighbourUp = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.TOP);
                StripeBombRadius stripeBombRadiusTopRight = null;
                StripeBombRadius stripeBombRadiusTopLeft = null;

                if (neighbourUp != null)
                {
                    stripeBombRadiusTopLeft = SummonStripeRadius(Vector3.left, true);
                    stripeBombRadiusTopLeft.AddExceptionGrid(neighbourUp);

                    stripeBombRadiusTopRight = SummonStripeRadius(Vector3.right, true);
                    stripeBombRadiusTopRight.AddExceptionGrid(neighbourUp);
                }

                StripeBombRadius stripeBombRadiusBottomRight = null;
                StripeBombRadius stripeBombRadiusBottomLeft = null;
                GridTile neighbourDown = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.BOTTOM);

                if (neighbourDown != null)
                {
                    stripeBombRadiusBottomLeft = SummonStripeRadius(Vector3.left, true);
                    stripeBombRadiusBottomLeft.AddExceptionGrid(neighbourDown);

                    stripeBombRadiusBottomRight = SummonStripeRadius(Vector3.right, true);
                    stripeBombRadiusBottomRight.AddExceptionGrid(neighbourDown);
                }

                GridTile neighbourLeft = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.LEFT);
                StripeBombRadius stripeBombRadiusLeftTop = null;
                StripeBombRadius stripeBombRadiusLeftBottom = null;

                if (neighbourLeft != null)
                {
                    stripeBombRadiusLeftTop = SummonStripeRadius(Vector3.up, true);
                    stripeBombRadiusLeftTop.AddExceptionGrid(neighbourLeft);

                    stripeBombRadiusLeftBottom = SummonStripeRadius(Vector3.down, true);
                    stripeBombRadiusLeftBottom.AddExceptionGrid(neighbourLeft);
                }

                StripeBombRadius stripeBombRadiusRightTop = null;
                StripeBombRadius stripeBombRadiusRightBottom = null;
                GridTile neighbourRight = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.RIGHT);

                if (neighbourRight != null)
                {
                    stripeBombRadiusRightTop = SummonStripeRadius(Vector3.up, true);
                    stripeBombRadiusRightTop.AddExceptionGrid(neighbourRight);

                    stripeBombRadiusRightBottom = SummonStripeRadius(Vector3.down, true);
                    stripeBombRadiusRightBottom.AddExceptionGrid(neighbourRight);
                }

                // The area bomb is removed before the waves start.
                expareaTile.Disappear(false, false);

				// Each list ends up with two actions: the centre beams for its axis, then the
				// neighbour beams for that axis.
				var horizontalExplode = new List<Action>();
				var verticalExplode = new List<Action>();

                if (stripe.StripeDirection == StripeDirection.HORIZONTAL)
                {
					horizontalExplode.Add(() =>
					{
						stripeBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
	                    stripeBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
					});

					verticalExplode.Add(() =>
					{
						extraBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
	                    extraBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
					});
                }
                else
                {
					verticalExplode.Add(() =>
					{
						stripeBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
		                stripeBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
					});

					horizontalExplode.Add(() =>
					{
						extraBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
	                    extraBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
					});
                }


                horizontalExplode.Add(()=>{
					// These null checks mirror the summon checks above, because these beams exist
					// only where the neighbour does.
					if (neighbourUp != null)
	                {
	                    stripeBombRadiusTopLeft.Explode(stripe, neighbourUp, swapPair, useDelay);
	                    stripeBombRadiusTopRight.Explode(stripe, neighbourUp, swapPair, useDelay);
	                }

	                if (neighbourDown != null)
	                {
	                    stripeBombRadiusBottomLeft.Explode(stripe, neighbourDown, swapPair, useDelay);
	                    stripeBombRadiusBottomRight.Explode(stripe, neighbourDown, swapPair, useDelay);
	                }
				});

				verticalExplode.Add(()=>{
					if (neighbourLeft != null)
	                {
	                    stripeBombRadiusLeftTop.Explode(stripe, neighbourLeft, swapPair, useDelay);
	                    stripeBombRadiusLeftBottom.Explode(stripe, neighbourLeft, swapPair, useDelay);
	                }

	                if (neighbourRight != null)
	                {
	                    stripeBombRadiusRightTop.Explode(stripe, neighbourRight, swapPair, useDelay);
	                    stripeBombRadiusRightBottom.Explode(stripe, neighbourRight, swapPair, useDelay);
	                }
				});

                // Order of events: signal, initial delay, first wave, combo delay, signal again,
                // initial delay, stripe audio, second wave. Example with an initial delay of 0.2
                // s, a middle delay of 0.1 s and a combo delay of 0.3 s: the second wave's first
                // beams fire 0.2 + 2 × 0.1 + 0.3 + 0.2 = 0.9 s after the first signal.
                bombComboExecutedSignal.Fire(stripe, expareaTile, targetGrid);
                yield return new WaitForSeconds(_specialSetting.stripeAreaComboInitialDelay);
				// Yielding the IEnumerator makes Unity run the whole wave before this coroutine
				// continues.
				yield return StripeAreaCombo(horizontalExplode);

				yield return new WaitForSeconds(_specialSetting.stripeAreaComboDelay);

                bombComboExecutedSignal.Fire(stripe, expareaTile, targetGrid);
                yield return new WaitForSeconds(_specialSetting.stripeAreaComboInitialDelay);
                matchPoolAudioController.PlayExplosiveAudio(ExplosiveType.STRIPE, true);
				yield return StripeAreaCombo(verticalExplode);
            }
            else
            {
                stripeBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
                stripeBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
            }
        }
        else
        {
            stripeBombRadius1.Explode(stripe, targetGrid, swapPair, useDelay);
            stripeBombRadius2.Explode(stripe, targetGrid, swapPair, useDelay);
        }

        // Reached on every path, and in the area combo only after both waves.
        FinishExploding();

        yield return null;
    }

    /// <summary>
    /// Runs each action in order, with the middle delay after every one including the last; the
    /// WaitForSeconds is created once and reused.
    /// </summary>
    IEnumerator StripeAreaCombo(List<Action> explosions)
    {
		var idx = 0;
		var count = explosions.Count;

		var waitMiddle = new WaitForSeconds(_specialSetting.stripeAreaMiddleDelay);

		while (idx < count) {
			explosions[idx]();
			yield return waitMiddle;
			idx++;
		}
    }

    /// <summary>
    /// Beams are pooled objects spawned at this controller's position, so each is reset with ReInit
    /// and ReInitStripe before it is given its direction.
    /// </summary>
    public StripeBombRadius SummonStripeRadius(Vector3 dir, bool explodeDirectly = true)
    {
        StripeBombRadius stripeBombRadius = _dynamicPoolManager.SpawnObject(stripeBombRadiusPrefab, transform.position).GetComponent<StripeBombRadius>();

        stripeBombRadius.ReInit();
        stripeBombRadius.ReInitStripe(explodeDirectly);
        stripeBombRadius.SetDirection(dir, explodeDirectly);

        return stripeBombRadius;
    }
}
