/*
 * Stops a live explosion whose collider enters this tile's trigger, but only when the tile has
 * blocker data that accepts the explosion's explosive data.
 */
using UnityEngine;

public class BombBlockerTile : Tile
{
    public TileBombBlockerData bombBlockerData =>
        tileData != null ? (TileBombBlockerData) tileData : null;
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        ExplosionRadius expToBlock = col.GetComponent<ExplosionRadius>();
        if (expToBlock != null && expToBlock.expData != null && expToBlock.isAlive)
        {
            if (bombBlockerData != null && bombBlockerData.CanBlock(expToBlock.expData.ExplosiveData))
            {
                expToBlock.BlockByBlocker();
            }
        }
    }
}
