/*
 * A coloured tile carries two pieces of data. The entity data's entityData is the ColoredTileData
 * definition, while tileColor is a separate tile data that the tileData property reports. Setting
 * data either replaces the definition or changes only the colour. RefreshColorTile then shows
 * either the plain sprite or a per-colour frame animation. Despawn signals and goal checks use the
 * definition, not the colour.
 */
using Fentaza.Dreamscapes;
using System.Collections.Generic;

public class ColoredBaseTile : Tile
{
    public override TileData tileData => ColoredTileEntityData != null ? ColoredTileEntityData.tileColor : null;

    public ColoredTileData ColoredTileData =>
        entityBehaviourData != null ? (ColoredTileData) entityBehaviourData.entityData : null;

    public ColoredTileEntityData ColoredTileEntityData => entityBehaviourData != null
        ? (ColoredTileEntityData) entityBehaviourData
        : null;

    public override void SetTileData(TileData tileData, bool spriteOnly = false)
    {
        if (!spriteOnly)
        {
            // Coloured tile data replaces the definition, and any other tile data is taken as the
            // new colour.
            if (tileData is ColoredTileData)
            {
                entityBehaviourData.entityData = tileData;
            }
            else
            {
                SetColorTile(tileData);
            }

            // immortal is copied from whichever data was passed in, so in the colour case it comes
            // from the colour's data.
            immortal = tileData.immortal;

            if (IsUseFrame())
            {
                tileFrameAnimator.SetRuntimeAnimator(ColoredTileData.GetFrameAnimatorForColor(ColoredTileEntityData.tileColor));
                RefreshColorTile();
            }
        }
    }

    public void SetColorTile(TileData tileData)
    {
        ColoredTileEntityData.tileColor = tileData;
        RefreshColorTile();
    }

    public override void SetTileEntityData(Fentaza.Dreamscapes.EntityBehaviourData enData, bool spriteOnly = false)
    {
        if (!spriteOnly)
        {
            SetEntityData(enData);

            if (IsUseFrame())
            {
                tileFrameAnimator.SetRuntimeAnimator(((ColoredTileData) enData.entityData).frameAnimator);
            }

            if (ColoredTileEntityData.tileColor == null)
            {
                // With no colour set yet, a random matchable colour is taken from the level data.
                ColoredTileEntityData.tileColor = _matchThreeSetting.levelData.GetRandomMatchableTileData(true);
            }
        }

        // The refresh runs even with spriteOnly true, as long as entity data was given.
        if (enData != null)
        {
            RefreshColorTile();
        }
    }

    protected void RefreshColorTile()
    {
        if (ColoredTileEntityData.tileColor != null)
        {
            spriteRenderer.sprite = ColoredTileEntityData.Sprite;
            if (IsUseFrame())
            {
                spriteRenderer.enabled = false;
                tileFrameAnimator.SetRenderer(true);
                var colorFrameAnimator = ColoredTileData.GetFrameAnimatorForColor(ColoredTileEntityData.tileColor);
                // Falls back to the definition's default frame animator when no animator is set
                // for this colour.
                tileFrameAnimator.SetRuntimeAnimator(colorFrameAnimator != null ? colorFrameAnimator : ColoredTileData.frameAnimator);
            }
            else
            {
                spriteRenderer.enabled = true;
            }
        }
    }

    protected override void FireDespawnSignal()
    {
        _goalObjectPool.Respawn(transform, entityBehaviourData.entityData);
        _tileDespawnedSignal.Fire((IGoalObject) entityBehaviourData.entityData);
    }

    public override bool IsInGoal(List<GoalProgress> progress)
    {
        var q = progress.Count;
        for (var i = 0; i < q; i++)
        {
            // Compares each goal target with the coloured definition, not with tileColor; returns
            // true on the first match and false for an empty list.
            if (progress[i].goal.dataTarget.Equals(ColoredTileData))
            {
                return true;
            }
        }

        return false;
    }
}
