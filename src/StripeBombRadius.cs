/*
 * Drives a stripe bomb's moving radius: a 2D rigidbody carries it in a straight line at
 * stripeBombSpeed, and each grid cell its trigger touches is cleared once. SetDirection stores the
 * velocity and, unless exploding directly, starts the movement with the collider off.
 * BeginExplode, run by both Exploding coroutines, enables the collider, applies the velocity and
 * shows the particle. The radius ends when Update finds it outside the extended screen bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Zenject;

public class StripeBombRadius : ExplosionRadius {

    [Inject]
    private MatchThreeSpecialSetting _specialSetting;

    private Rigidbody2D _rigid2D;

    private Vector2 reservedVelocity;
    private Collider2D collider2D;

    private Camera _mainCamera;
    private Vector3 minScreenBound;
    private Vector3 maxScreenBound;

    public GameObject stripeExplosionParticle;

    private StripeDirection stripeDirection;

    private bool activeStripe = true;
    
    /// <summary>
    /// Cells already cleared or added as exceptions; a cell in this list is skipped on later
    /// trigger hits, which is how FlyingBombRocket keeps stripes off its target cell.
    /// </summary>
    private List<GridTile> despawnedGridTile;

    protected override void Awake() {
        base.Awake();
        _rigid2D = GetComponent<Rigidbody2D>();
        collider2D = GetComponent<Collider2D>();
        despawnedGridTile = new List<GridTile>();
    }

    void Start() {
        _mainCamera = Camera.main;
        // The bounds reach half a screen past each edge (viewport -0.5 to 1.5), so the stripe
        // moves fully off screen before it finishes.
        minScreenBound = _mainCamera.ViewportToWorldPoint(Vector3.one * -0.5f);
        maxScreenBound = _mainCamera.ViewportToWorldPoint(Vector3.one * 1.5f);
    }

    void Update() {
		if (isAlive && isExploded) {
			if (transform.position.x < minScreenBound.x || transform.position.x > maxScreenBound.x ||
			     transform.position.y < minScreenBound.y || transform.position.y > maxScreenBound.y) {
				isAlive = false;
				SetStripeParticleOn(false);
				FinishExploding();
			}
		}
	}

    public void SetDirection(Vector3 dir, bool explodeDirectly) {
        // A direction with a nonzero x counts as horizontal even if y is also nonzero. A zero
        // vector keeps the previous stripeDirection and gives zero velocity.
        if (dir.x != 0) {
            stripeDirection = StripeDirection.HORIZONTAL;
        }
        else if (dir.y != 0) {
            stripeDirection = StripeDirection.VERTICAL;
        }
        reservedVelocity = (Vector2)dir * _specialSetting.stripeBombSpeed;
        if (!explodeDirectly) {
            // The stripe moves before its explosion starts, with the collider off so no cell is
            // cleared until BeginExplode.
            _rigid2D.velocity = reservedVelocity;
            collider2D.enabled = false;
        }
    }

    public void ReInitStripe(bool explodeDirectly) {
        despawnedGridTile.Clear();
        activeStripe = true;
        SetStripeParticleOn(false);
        reservedVelocity = Vector2.zero;
        _rigid2D.velocity = reservedVelocity;
    }

    void BeginExplode() {
        collider2D.enabled = true;
        _rigid2D.velocity = reservedVelocity;
        SetStripeParticleOn(true);
        isExploded = true;
    }
    
    void SetStripeParticleOn(bool active) {
        if (stripeExplosionParticle != null) {
            stripeExplosionParticle.SetActive(active);
        }
    }

    protected override IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay = true) {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        if (useDelay) {
            yield return AddDelay(_specialSetting.stripeInitialDelay);
        }
        SetParticleOn(true);

        BeginExplode();
        yield return null;
    }

    protected override IEnumerator ExplodingSwap(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay = true) {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        if (useDelay) {
            yield return AddDelay(_specialSetting.stripeInitialDelay);
        }
        SetParticleOn(true);

        BeginExplode();
        yield return null;
    }

    public void AddExceptionGrid(GridTile grid) {
        if (despawnedGridTile == null) {
            despawnedGridTile = new List<GridTile>();
        }
        despawnedGridTile.Add(grid);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (isExploded && isAlive && activeStripe) {
            if (HelperMethod.CompareLayer(other.gameObject.layer, _matchThreeSetting.gridMask)) {
                GridTile gridTile = other.GetComponent<GridTile>();
                if (gridTile != null && !despawnedGridTile.Contains(gridTile)) {
                    despawnedGridTile.Add(gridTile);
                    // A stripe bomb that this one crosses gets this stripe's direction through
                    // ReverseDirection before its cell is despawned.
                    if (gridTile.HasTile() && gridTile.tile is StripeExplosiveTile) {
                        StripeExplosiveTile stripe = (StripeExplosiveTile)gridTile.tile;
                        stripe.ReverseDirection(stripeDirection);
                    }
                    if (explosionForceSignal != null) {
                        explosionForceSignal.Fire(new ExplosionForceData(2f, gridTile.column, gridTile.row));
                    }
                    DespawnGrid(gridTile, true);
                }
                
            }
        }
        else {
            // Trigger hits before the explosion starts or after the radius ends only log the two
            // flags.
            Debug.Log("Stripe exp:" + isExploded + " && alive:" + isAlive);
        }
    }

    /// <summary>
    /// Only the first block has an effect: the stripe stops clearing cells and is sent off at twice
    /// its speed along a random unit vector minus its own position, until Update sees it leave the
    /// bounds.
    /// </summary>
    public override void BlockByBlocker() {
        if (activeStripe) {
            activeStripe = false;
            _rigid2D.velocity = ((Vector2)Random.onUnitSphere - (Vector2)transform.position) * _specialSetting.stripeBombSpeed * 2f;
        }        
    }
}
