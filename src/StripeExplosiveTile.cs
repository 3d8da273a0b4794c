/*
 * A match-three tile that clears lines. When it explodes it spawns pooled line-clearing radius
 * objects along its stripe axis: up and down when vertical, left and right when horizontal. Init
 * and SetTileEntityData build the stripe data, pick a random matchable colour when none is set,
 * and read the direction; Refresh then shows the sprite for that direction. Explode picks a combo
 * from the swap partner: another stripe adds the perpendicular pair, an AREA explosive adds the
 * perpendicular pair plus beams through each orthogonal neighbour, and anything else fires only
 * the two base beams.
 */
using System;
using System.Collections.Generic;
using Fentaza;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class StripeExplosiveTile : ExplosiveTile
{
	[Inject] private MatchThreeSpecialSetting _specialSetting;
	/// <summary>
	/// When set, Explode uses this grid instead of the target grid as the centre of the
	/// AREA-explosive combo.
	/// </summary>
	[HideInInspector] public GridTile stripeAreaGrid = null;

	/// <summary>
	/// Refresh keeps at most one of these two staff sprites active; Explode and a hiding decoration
	/// turn both off.
	/// </summary>
	public SpriteRenderer hStaffSpriteRenderer;
	public SpriteRenderer vStaffSpriteRenderer;
	
	private StripeDirection stripeDirection;

	public override bool IsExplosive
	{
		get { return true; }
	}

	/// <summary>
	/// Returns null when there is no explosive data; any non-null data must be a
	/// StripeExplosiveEntityData, or the cast throws InvalidCastException.
	/// </summary>
	public StripeExplosiveEntityData StripeExplosiveEntityData
	{
		get
		{
			if (ExplosiveEntityData != null)
			{
				return (StripeExplosiveEntityData) ExplosiveEntityData;
			}

			return null;
		}
	}

	public StripeDirection StripeDirection
	{
		get
		{
			return stripeDirection;
		}

		set { stripeDirection = value; }
	}

	/// <summary>
	/// The new data is initialised from td before SetTileEntityData, which reads its
	/// stripeDirection. isExploded is reset so the guard in Explode lets this tile explode.
	/// </summary>
	public override Tile Init(TileData td)
	{
		InitBool();
		StripeExplosiveEntityData explosiveEntityData = new StripeExplosiveEntityData(td);
		explosiveEntityData.Init(td);
		SetTileEntityData(explosiveEntityData);
		SpawnExplosiveIdleEffect();
		isExploded = false;
		

		return this;
	}

	/// <summary>
	/// With spriteOnly true, data, colour and direction are left untouched, but the idle effect is
	/// still spawned and the sprites are still refreshed when enData is non-null.
	/// </summary>
	public override void SetTileEntityData(EntityBehaviourData enData, bool spriteOnly = false)
	{
		if (!spriteOnly)
		{
			SetEntityData(enData);
			// A colour is only chosen when none exists, and the frame animator is set only in that
			// same case, so data that already has a colour keeps its animator.
			if (ExplosiveEntityData.tileColor == null)
			{
				ExplosiveEntityData.tileColor = _matchThreeSetting.levelData.GetRandomMatchableTileData(true);
				if (IsUseFrame())
				{
					if (ExplosiveData.requireColor)
					{
						tileFrameAnimator.SetRuntimeAnimator(((ExplosiveData)enData.entityData).GetFrameAnimatorForColor(ExplosiveEntityData.tileColor));
					}
					else
					{
						tileFrameAnimator.SetRuntimeAnimator(((ExplosiveData)enData.entityData).frameAnimator);	
					}
				}
			}
			
			if (StripeExplosiveEntityData != null)
			{
				StripeDirection = StripeExplosiveEntityData.stripeDirection;
			}
		}
		SpawnExplosiveIdleEffect();

		if (enData != null)
		{
			Refresh();
		}
	}

	/// <summary>
	/// A direction that is neither VERTICAL nor HORIZONTAL leaves both sprites as they were.
	/// </summary>
	void Refresh()
	{
		RefreshColorTile();
		if (StripeDirection == StripeDirection.VERTICAL)
		{
			vStaffSpriteRenderer.gameObject.SetActive(true);
			hStaffSpriteRenderer.gameObject.SetActive(false);
		}
		else if (StripeDirection == StripeDirection.HORIZONTAL)
		{
			vStaffSpriteRenderer.gameObject.SetActive(false);
			hStaffSpriteRenderer.gameObject.SetActive(true);

		}
	}

	public override void Despawn(TileEntityData despawner, bool selfOnly, bool force = false, bool disappear = true, NeighbourDirection matchDirection = NeighbourDirection.SELF, Tile swapPair = null)
	{
		base.Despawn(despawner, selfOnly, force, disappear, matchDirection, swapPair);
	}

	public void SetStripeAreaGrid(GridTile grid)
	{
		stripeAreaGrid = grid;
	}

	public override void Explode(TileEntityData despawner, Tile swapPair = null, GridTile targetGrid = null)
	{
		// Repeat calls do nothing once isExploded is set; a null targetGrid falls back to this
		// tile's own grid.
		if(!isExploded)
		{
			if(targetGrid == null) targetGrid = grid;

			isExploded = true;
			vStaffSpriteRenderer.gameObject.SetActive(false);
			hStaffSpriteRenderer.gameObject.SetActive(false);
			Vector3 dir1 = Vector3.up;
			Vector3 dir2 = Vector3.down; 
			if (StripeDirection == StripeDirection.HORIZONTAL)
			{
				dir1 = Vector3.left;
				dir2 = Vector3.right;
			}
			StripeBombRadius stripeRadius1 = SummonStripeRadius(dir1);
			StripeBombRadius stripeRadius2 = SummonStripeRadius(dir2);
			// Of the two base beams, only the second is given targetGrid as an exception grid.
			stripeRadius2.AddExceptionGrid(targetGrid);
			if (swapPair != null)
			{
				// Stripe plus stripe makes a cross. The partner is marked exploded so its own
				// Explode returns early, and this tile fires the perpendicular pair itself. For
				// example, a VERTICAL stripe fires up and down, then left and right.
				if (swapPair is StripeExplosiveTile)
				{
					StripeExplosiveTile otherStripe = (StripeExplosiveTile) swapPair;
					otherStripe.isExploded = true;
					if (StripeDirection == StripeDirection.VERTICAL)
					{
						dir1 = Vector3.left;
						dir2 = Vector3.right;
					}
					else
					{
						dir1 = Vector3.up;
						dir2 = Vector3.down;
					}
					StripeBombRadius stripeRadius3 = SummonStripeRadius(dir1);
					stripeRadius3.AddExceptionGrid(targetGrid);
					StripeBombRadius stripeRadius4 = SummonStripeRadius(dir2);
					stripeRadius4.AddExceptionGrid(targetGrid);
					// The partner disappears before any beam explodes.
					otherStripe.Disappear(true, false);
					stripeRadius1.Explode(this, targetGrid, swapPair);
					stripeRadius2.Explode(this, targetGrid, swapPair);
					stripeRadius3.Explode(this, targetGrid, swapPair);
					stripeRadius4.Explode(this, targetGrid, swapPair);
				}
				else if (swapPair is ExplosiveTile && ((ExplosiveTile) swapPair).ExplosiveData.explosiveType == ExplosiveType.AREA)
				{
					ExplosiveTile colorBomb = (ExplosiveTile) swapPair;
					if (stripeAreaGrid != null)
					{
						targetGrid = stripeAreaGrid;
					}
					
					if (StripeDirection == StripeDirection.VERTICAL)
					{
						dir1 = Vector3.left;
						dir2 = Vector3.right;
					}
					else
					{
						dir1 = Vector3.up;
						dir2 = Vector3.down;
					}
					
					StripeBombRadius stripeRadius3 = SummonStripeRadius(dir1);
					stripeRadius3.AddExceptionGrid(targetGrid);
					StripeBombRadius stripeRadius4 = SummonStripeRadius(dir2);
					stripeRadius4.AddExceptionGrid(targetGrid);
					GridTile topGrid = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.TOP);
					// These stay null when the neighbour is missing, so the same null checks below
					// guard their Explode calls.
					StripeBombRadius topRadius1 = null;
					StripeBombRadius topRadius2 = null;
					if (topGrid != null)
					{
						topRadius1 = SummonStripeRadius(Vector3.left);
						topRadius1.AddExceptionGrid(topGrid);
						topRadius2 = SummonStripeRadius(Vector3.right);
						topRadius2.AddExceptionGrid(topGrid);
					}

					StripeBombRadius bottomRadius1 = null;
					StripeBombRadius bottomRadius2 = null;
					GridTile bottomGrid = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.BOTTOM);
					if (bottomGrid != null)
					{
						bottomRadius1 = SummonStripeRadius(Vector3.left);
						bottomRadius1.AddExceptionGrid(bottomGrid);
						bottomRadius2 = SummonStripeRadius(Vector3.right);
						bottomRadius2.AddExceptionGrid(bottomGrid);
					}
					
					GridTile leftGrid = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.LEFT);
					StripeBombRadius leftRadius1 = null;
					StripeBombRadius leftRadius2 = null;
					if (leftGrid != null)
					{
						leftRadius1 = SummonStripeRadius(Vector3.up);
						leftRadius1.AddExceptionGrid(leftGrid);
						leftRadius2 = SummonStripeRadius(Vector3.down);
						leftRadius2.AddExceptionGrid(leftGrid);
					}
					
					StripeBombRadius rightRadius1 = null;
					StripeBombRadius rightRadius2 = null;
					GridTile rightGrid = targetGrid.GetNeighbourGridFromArray(NeighbourDirection.RIGHT);
					if (rightGrid != null)
					{
						rightRadius1 = SummonStripeRadius(Vector3.up);
						rightRadius1.AddExceptionGrid(rightGrid);
						rightRadius2 = SummonStripeRadius(Vector3.down);
						rightRadius2.AddExceptionGrid(rightGrid);
					}
					
					// All beams are summoned first; the area bomb disappears before any of them
					// explodes.
					colorBomb.Disappear(false, false);
					stripeRadius1.Explode(this, targetGrid, swapPair);
					stripeRadius2.Explode(this, targetGrid, swapPair);
					stripeRadius3.Explode(this, targetGrid, swapPair);
					stripeRadius4.Explode(this, targetGrid, swapPair);
					if (topGrid != null)
					{
						topRadius1.Explode(this, topGrid, swapPair);
						topRadius2.Explode(this, topGrid, swapPair);
					}
					
					if (bottomGrid != null)
					{
						bottomRadius1.Explode(this, bottomGrid, swapPair);
						bottomRadius2.Explode(this, bottomGrid, swapPair);
					}
					
					if (leftGrid != null)
					{
						leftRadius1.Explode(this, leftGrid, swapPair);
						leftRadius2.Explode(this, leftGrid, swapPair);
					}
					
					if (rightGrid != null)
					{
						rightRadius1.Explode(this, rightGrid, swapPair);
						rightRadius2.Explode(this, rightGrid, swapPair);
					}
					
				}
				else
				{
					stripeRadius1.Explode(this, targetGrid, swapPair);
					stripeRadius2.Explode(this, targetGrid, swapPair);
				}
			}

			else
			{
				stripeRadius1.Explode(this, targetGrid, swapPair);
				stripeRadius2.Explode(this, targetGrid, swapPair);
			}
		}
	}

	/// <summary>
	/// Builds the same direction pair as the base explosion in Explode, but with explodeDirectly
	/// false and without exploding. The caller receives pooled radius objects.
	/// </summary>
	public override List<ExplosionRadius> GetBaseBombRadius()
	{
		List<ExplosionRadius> retList = new List<ExplosionRadius>();
		Vector3 dir1 = Vector3.up;
		Vector3 dir2 = Vector3.down; 
		if (StripeDirection == StripeDirection.HORIZONTAL)
		{
			dir1 = Vector3.left;
			dir2 = Vector3.right;
		}
		StripeBombRadius stripeRadius1 = SummonStripeRadius(dir1, false);
		StripeBombRadius stripeRadius2 = SummonStripeRadius(dir2, false);
		retList.Add(stripeRadius1);
		retList.Add(stripeRadius2);
		return retList;
	}

	/// <summary>
	/// Takes a radius prefab from the pool at this tile's position, then resets it with ReInit and
	/// ReInitStripe before applying the direction, so leftover pooled state is cleared before the
	/// new setup.
	/// </summary>
	public StripeBombRadius SummonStripeRadius(Vector3 dir, bool explodeDirectly = true)
	{
		var colorBomb = _dynamicPoolManager.SpawnObject(ExplosiveData.explosiveRadiusPrefab, transform.position);
		StripeBombRadius go = colorBomb.GetComponent<StripeBombRadius>();
		go.ReInit();
		go.ReInitStripe(explodeDirectly);
		go.SetDirection(dir, explodeDirectly);
		return go;
	}

	public void SetDirection(StripeDirection dir)
	{
		StripeDirection = dir;
		Refresh();
	}

	public void ReRandomDirection()
	{
		// The int overload of Random.Range excludes the maximum, so the result is 1 to 100. The
		// values 1 to 50 give VERTICAL, which is an even split.
		int randomDir = UnityEngine.Random.Range(1, 101);
		if (randomDir <= 50)
		{
			SetDirection(StripeDirection.VERTICAL);
		}
		else
		{
			SetDirection(StripeDirection.HORIZONTAL);	
		}
		
	}

	/// <summary>
	/// The stripe runs perpendicular to the match that formed it: a HORIZONTAL match gives a
	/// VERTICAL stripe. Any other match direction keeps the current direction, but the colour is
	/// still copied and the sprites refreshed. A null SmartBomb does nothing.
	/// </summary>
	public void SetDirection(SmartBomb sb)
	{
		if (sb != null)
		{
			SetColorTile(sb.chosenTile.tileData);
			if (sb.matchDirection == MatchDirection.HORIZONTAL)
			{
				StripeDirection = StripeDirection.VERTICAL;	
			}
			else if (sb.matchDirection == MatchDirection.VERTICAL)
			{
				StripeDirection = StripeDirection.HORIZONTAL;
			}
			Refresh();
		}
	}

	public override void RefreshDecoration()
	{
		base.RefreshDecoration();
		// Only the topmost (last) decoration decides. hideTile hides both staff sprites, and
		// otherwise Refresh restores them. With no decorations nothing changes here.
		if (tileDecorations.Count > 0)
		{
			if (tileDecorations[tileDecorations.Count - 1].tileDecorationData.hideTile)
			{
				vStaffSpriteRenderer.gameObject.SetActive(false);
				hStaffSpriteRenderer.gameObject.SetActive(false);
			}
			else
			{
				Refresh();
			}
		}
	}

	/// <summary>
	/// The parameter shadows the field, so the given direction is flipped, not the tile's current
	/// one. Passing HORIZONTAL sets VERTICAL whatever the tile had. Any other value changes
	/// nothing.
	/// </summary>
	public void ReverseDirection(StripeDirection stripeDirection)
	{
		if (stripeDirection == StripeDirection.HORIZONTAL)
		{
			SetDirection(StripeDirection.VERTICAL);
		}
		else if (stripeDirection == StripeDirection.VERTICAL)
		{
			SetDirection(StripeDirection.HORIZONTAL);
		}
	}
}
