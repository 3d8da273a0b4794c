/*
 * Every blinkInterval seconds, collects the board's tiles that use a frame and plays the "Idle 2"
 * trigger on a random number of them, with no tile chosen twice.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class TileBlinkController : MonoBehaviour {
    [Inject]
    private MatchThreeBoard grids;

    public float blinkInterval = 10;
    public int minBlinkTileCount = 3;
    public int maxBlinkTileCount = 10;

    float currTime = 0;

    void Update() {
        // Resetting to 0 drops the extra time past the interval, so blinks drift slightly later
        // than an exact period.
        if(currTime < blinkInterval) {
            currTime += Time.deltaTime;
        } else {
            currTime = 0;
            BlinkTime();
        }

    }

    void BlinkTime() {
        int length = grids.Count;
        List<TileFrameAnimator> candidates = new List<TileFrameAnimator>();
        
        for(int i = 0; i < length; i++) {
            List<GridTile> innerGrid = grids[i];
            int innerGridLength = innerGrid.Count;
            for(int j = 0; j < innerGridLength; j++) {
                if(innerGrid[j].HasTile() && innerGrid[j].tile.IsUseFrame()) {
                    candidates.Add(innerGrid[j].tile.tileFrameAnimator);
                }
            }
        }

        int candidatesCount = candidates.Count;
        
        // Random.Range on ints excludes the maximum, hence the +1. With 5 candidates, min 3 and
        // max 10, the bounds are 3 and 6, giving 3 to 5 blinks. With 20 candidates the result is 3
        // to 10. With 2 it is exactly 2, and with 0 it is 0.
        int minCount = candidatesCount >= minBlinkTileCount ? minBlinkTileCount : candidatesCount;
        int maxCount = candidatesCount >= minBlinkTileCount ?
                    candidatesCount >= maxBlinkTileCount ? maxBlinkTileCount + 1 : candidatesCount + 1
                    : candidatesCount + 1;

        int blinkCount = Random.Range(minCount, maxCount);
        for(int i = 0; i < blinkCount; i++) {
            int selectIndex = Random.Range(0, candidates.Count);

            candidates[selectIndex].Idle2();
            // Removing each pick prevents the same tile from blinking twice in one round.
            candidates.RemoveAt(selectIndex);
        }
    }
}
