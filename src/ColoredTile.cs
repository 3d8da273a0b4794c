using Fentaza.Dreamscapes;

/// <summary>
/// A coloured box: each hit costs one Hp (from its entity data's Health), a decoration takes the
/// hit first, and at zero Hp OnZeroHp takes it off the board. With checkDirection a hit from a
/// neighbouring match counts only when the matched tile has the box's colour; blasts always count.
/// </summary>
public class ColoredTile : ColoredBaseTile
{
	protected bool checkDirection;
	public int Hp { get; protected set; }
	private TileEntityData lastDespawner;

	public override void SetTileEntityData(EntityBehaviourData enData, bool spriteOnly = false)
	{
		base.SetTileEntityData(enData, spriteOnly);
		if (!spriteOnly)
		{
			Hp = tileEntityData.Health;
		}
	}

	public override void Despawn(TileEntityData despawner = null, bool selfOnly = true, bool force = false, bool disappear = true, NeighbourDirection matchDirection = NeighbourDirection.SELF, Tile swapPair = null)
	{
		if (HasDecoration() || isExploded)
		{
			base.Despawn(despawner, selfOnly, force, disappear, matchDirection, swapPair);
			return;
		}

		if (checkDirection && matchDirection != NeighbourDirection.SELF &&
			(despawner == null || !tileData.Equals(despawner.entityData as TileData)))
		{
			return;
		}

		Hp -= 1;
		if (Hp > 0)
		{
			OnDespawnEvent.Invoke();
			return;
		}

		lastDespawner = despawner;
		OnZeroHp();
	}

	protected virtual void OnZeroHp()
	{
		base.Despawn(lastDespawner, true, true, true, NeighbourDirection.SELF, null);
	}
}
