/*
 * Tile that blocks the explosives listed in bombBlock. CanBlock is false for an unset list and
 * otherwise checks list membership.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Match 3/Tile Data/Bomb Blocker Data", fileName = "Bomb Blocker Data", order = 3)]
public class TileBombBlockerData : TileData {
    public List<ExplosiveData> bombBlock;

    public bool CanBlock(ExplosiveData expData) {
        if (bombBlock != null) {
            return bombBlock.Contains(expData);
        }
        return false;
    }
}
