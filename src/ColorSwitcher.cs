/*
 * Recolors the matchable tile on the grid cell this entity occupies each time the special end-turn
 * step runs. SetEntityData binds the cell from the entity's column and row, so it must run before
 * OnSpecialEndTurn. OnSpecialEndTurn clears finishSpecial and starts a coroutine. The coroutine
 * waits briefly, picks a random matchable color other than the current one, applies it, spawns a
 * pooled particle, and then sets finishSpecial back to true.
 */
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class ColorSwitcher : EntityBehaviour, ISpecialEndTurn
{
	[Inject] private MatchThreeBoard          _board;
	[Inject] private LevelData                levelData;
	[Inject(Id = "DynamicPoolExplosion")] protected DynamicPoolManager _dynamicPoolManager;
	protected GridTile                        grid;
	public    SpriteRenderer                  spriteRenderer;
	public    GameObject                      changeColorParticlePrefab;
	protected bool                            finishAnimating;

	public override void SetEntityData(EntityBehaviourData en)
	{
		base.SetEntityData(en);
		// The board is indexed by column first, then row.
		grid                 = _board[en.col][en.row];
		spriteRenderer.sprite = en.Sprite;
	}

	public bool finishSpecial
	{
		get { return finishAnimating; }
		set { finishAnimating = value; }
	}

	public int endTurnOrder { get { return SpecialEndTurnSortOrder.END_TURN_ORDER_COLOR_SWITCHER; } }

	public void OnSpecialEndTurn()
	{
		finishSpecial = false;
		StartCoroutine(ChangeTileToRandomColor());
	}

	private IEnumerator ChangeTileToRandomColor()
	{
		// The coroutine skips the recolor when the cell is empty or its tile is not matchable, but
		// it still reaches the finishSpecial = true below.
		if (grid != null && grid.HasTile() && grid.tile.tileData.matchable)
		{
			yield return new WaitForSeconds(0.2f);
			// The current color is excluded so the random pick is always a different color.
			List<TileData> excludedTile = new List<TileData>()
			{
				grid.tile.tileData
			};
			TileData chosenColor = levelData.GetRandomMatchableTileData(false, excludedTile, false, false);
			// A null result means no other matchable color was available, and the tile keeps its
			// color.
			if (chosenColor != null)
			{
				grid.tile.SetTileData(chosenColor, false);
				OnChangeColor();
			}
		}

		finishSpecial = true;
		yield return null;
	}

	private void OnChangeColor()
	{
		if (changeColorParticlePrefab != null)
		{
			_dynamicPoolManager.SpawnObject(changeColorParticlePrefab, transform.position);
		}
	}
}
