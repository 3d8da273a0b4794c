/*
 * A receiver bound to one board cell pulls a clover off that cell while the game is animating. It
 * slides and shrinks the clover onto the receiver, then force-despawns it. FixedUpdate polls the
 * cell, and isAbsorbing allows only one absorption at a time. The board pool's expected tile count
 * is raised for as long as the absorption runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloverReceiver : EntityBehaviour
{
    [Zenject.Inject] private GameController _gameController;
    [Zenject.Inject] private MatchThreeBoard _board;
    [Zenject.Inject] private BoardPool _boardPool;

    private GridTile grid;
    private bool isAbsorbing;
    public Transform receiverTransform;
    public SpriteRenderer spriteRenderer;
    public TileData cloverTileData;
    public float absorbCloverAnimationTime = 0.2f;

    private void FixedUpdate()
    {
        if (_gameController.currentGameState == GameState.ON_ANIMATION)
        {
            TryToPullClover();
        }
    }

    public override void SetEntityData(Fentaza.Dreamscapes.EntityBehaviourData en)
    {
        base.SetEntityData(en);
        // The cell comes from the entity's column and row, and it is null-checked before each
        // pull.
        grid = _board[en.col][en.row];
        spriteRenderer.sprite = en.Sprite;
    }


    private void TryToPullClover()
    {
        if (grid != null && grid.HasTile() && grid.tile.tileData.Equals(cloverTileData))
        {
            if (!isAbsorbing)
            {
                Tile cloverTile = grid.tile;
                StartCoroutine(AbsorbClover(cloverTile));
            }
        }
    }


    private IEnumerator AbsorbClover(Tile cloverTile)
    {
        isAbsorbing = true;
        var currentTimer = 0f;

        // Detaching the tile from its cell at the start means later polls find no clover there, so
        // the same clover is not absorbed twice.
        grid.SetTile(null);
        cloverTile.SetGrid(null);

        _boardPool.expectedTileCount++;

        Vector3 originPosition = cloverTile.transform.position;
        Vector3 originScale = cloverTile.transform.localScale;

        while (currentTimer < 1)
        {
            // Progress runs from 0 to 1 over absorbCloverAnimationTime seconds; at 0.2 s and 60
            // fps that takes about 12 frames.
            currentTimer += Time.deltaTime / absorbCloverAnimationTime;
            cloverTile.transform.position = Vector3.Slerp(originPosition, receiverTransform.position, currentTimer);
            cloverTile.transform.localScale = Vector3.Slerp(originScale, Vector3.zero, currentTimer);

            yield return null;
        }

        cloverTile.transform.position = Vector3.Slerp(originPosition, receiverTransform.position, 1f);
        cloverTile.ForceDespawnImmortal(false);

        isAbsorbing = false;
        _boardPool.expectedTileCount--;
    }
}
