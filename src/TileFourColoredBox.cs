/*
 * On first reaching zero HP, despawns the box, its reserved grids and every tile on its grids;
 * isDestroyed blocks any repeat.
 */
using UnityEngine;
using Zenject;

public class TileFourColoredBox : ColoredTile {

	[Inject]
    GameController _gameController;
	
	bool isDestroyed = false;
	
	private void Start(){
		checkDirection = true;
	}
    protected override void OnZeroHp() {
		if(!isDestroyed){
			isDestroyed = true;
			base.OnZeroHp();
			DespawnReservedGrids(true);
			grids.DespawnAllTiles(null, false);
		}
		
	}
}
