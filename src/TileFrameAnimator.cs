/*
 * Drives the Animator and SpriteRenderer of a tile's frame. Match turns off pulling on the tile's
 * grid and stores its two flags. It then fires the "Match" trigger, whose state exit calls
 * Disappear through TileFrameFinishMatchAnimationBehavior, or calls Disappear right away.
 * Disappear passes the stored flags to the tile's RealDisappear and turns pulling back on.
 */
using UnityEngine;

public class TileFrameAnimator : MonoBehaviour {

    protected Animator _animator;
    protected SpriteRenderer _spriteRenderer;

    protected bool _disappear;
    protected bool _fromDespawned;

    public Tile tile;

    [Header("Extra Idle")]
    public float minInitDelay = 0.1f;
    public float maxInitDelay = 1f;
    public float idling2Interval = 10f;
    public bool haveIdle2 = true;

    void Awake() {
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    #region Animation Func
    /// <summary>
    /// Rebind resets the animator for the new controller, and Update evaluates it at once so the
    /// first frame shows the new state.
    /// </summary>
    public void SetRuntimeAnimator(RuntimeAnimatorController anim) {
        _animator.runtimeAnimatorController = anim;
        _animator.Rebind();
        _animator.Update(Time.deltaTime);
    }

    public void Idle2() { 
        if(_animator != null) {
            _animator.SetTrigger("Idle 2");
        }
    }

    public void Drop() {
        if(_animator != null) {
            _animator.SetTrigger("Drop");
        }
    }

    public void Disappear() {
        // The grid is read before RealDisappear, so pulling is turned back on for the grid the
        // tile was on.
        GridTile tempTile = tile.grid;

        tile.RealDisappear(_disappear, _fromDespawned);
        tempTile.SetEnablePull(true, true);
    }

    public void Match(bool disappear, bool fromDespawned) {
        tile.grid.SetEnablePull(false, true);

        this._disappear = disappear;
        this._fromDespawned = fromDespawned;

        // This reduces to disappear || fromDespawned. Only when both are false is the animation
        // skipped and the tile removed at once.
        if(_disappear || (_fromDespawned && !_disappear)) {            
            if(_animator != null) {
                _animator.SetTrigger("Match");
            }
        } else {
            Disappear();
        }
    }

    public virtual void SetMatchIdleAnimation(bool enabled) {
    }

    public void SetSelected(bool selected) {
        if(_animator != null) {
            _animator.SetBool("Selected", selected);
        }
    }

    public void SetRenderer(bool enabled) {
        _spriteRenderer.enabled = enabled;
    }

    public void SetSortingIndex(int index) {
        _spriteRenderer.sortingOrder = index;
    }

    public int GetSortingIndex() {
        return _spriteRenderer.sortingOrder;
    }
    #endregion

}
