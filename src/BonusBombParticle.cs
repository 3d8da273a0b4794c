/*
 * Flies a pooled particle along an arc from where it spawned to a target tile, then turns that
 * tile into an explosive of the given index. SetTarget stores the index and tile and starts the
 * flight coroutine. On landing, the particle reports to the BonusBombSpawner, plays a pooled
 * effect, and despawns itself back into the same pool.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;

public class BonusBombParticle : MonoBehaviour
{
    [Inject]
    private DiContainer _container;

    [Inject]
    private BonusBombSpawner _bonusBombSpawner;

    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;

    /// <summary>
    /// A value of -1 means no bomb is assigned. With -1, or with no tile, the coroutine ends
    /// without converting the tile, reporting to the spawner or despawning.
    /// </summary>
    private int _bombIndex = -1;

    private Tile _targetTile;

    public GameObject changeBombEffectPrefab;

    public float yParabolicOffset = 2f;

    public float timeToArrive = 1f;

    public void SetTarget(int bombIndex, Tile t)
    {
        _bombIndex = bombIndex;
        _targetTile = t;
        StartCoroutine(MovingToTarget());
    }

    private IEnumerator MovingToTarget()
    {
        if (_bombIndex != -1 && _targetTile != null)
        {
            float timer = 0;
            Vector3 origin = transform.position;
            while (Mathf.Abs(Vector3.Distance(_targetTile.transform.position, transform.position)) >= .1f)
            {
                // The timer advances by the fraction of timeToArrive that elapsed this frame and
                // is clamped at 1. With timeToArrive 1 at 60 fps, each frame adds about 0.017.
                timer += Time.deltaTime / timeToArrive;
                if (timer > 1f)
                {
                    timer = 1f;
                }

                // The arc height is sin(pi*t) times the offset. With the default offset it is 0 at
                // the start, 2 at t 0.5, and 0 again at t 1, where the lerp lands on the tile and
                // ends the loop.
                var height = Mathf.Sin(Mathf.PI * timer) * yParabolicOffset;

                // The tile position is read every frame, so a tile that moves during the flight is
                // still reached.
                transform.position = Vector3.Lerp(origin, _targetTile.transform.position, timer) + Vector3.up * height;

                yield return null;
            }

            transform.position = _targetTile.transform.position;

            //set target tile to bonus tile
            _targetTile.DespawnTileOnly();
            var explosiveTile = _targetTile.TurnToExplosiveIndex(_bombIndex);
            if (explosiveTile is StripeExplosiveTile)
            {
                (explosiveTile as StripeExplosiveTile).ReRandomDirection();
            }

            //remove this component from spawner
            if (_bonusBombSpawner != null)
            {
                // The spawner may change the game state here if this was the last particle. The
                // analytics tag, effect and despawn below still run in the same frame.
                _bonusBombSpawner.RemoveBonusBombParticle(this);
            }

            var expBonus = explosiveTile as ExplosiveTile;
            expBonus.analytics_bombSource = AnalyticsConst.BombSource.BONUS_RULE;

            var effect = _dynamicPoolManager.SpawnObject(changeBombEffectPrefab, transform.position);
            effect.transform.position = transform.position;

            _dynamicPoolManager.DespawnObject(GetComponent<DynamicPoolObject>());
        }

        yield return null;
    }
}
