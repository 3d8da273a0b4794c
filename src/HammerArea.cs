/*
 * An in-game booster that moves onto a tile and plays the Smash animation. OnSmash then despawns
 * that tile and reports whether a delay should follow. OnSmash reads SmashedTile, which only Use
 * sets, so Use must run before OnSmash. SmashTile plays the same animation but does not record a
 * tile.
 */
using System;
using UnityEngine;

public class HammerArea : MonoBehaviour, IInGameBooster
{
    private Animator _animator;
    private AudioSource _audioSource;

    public Action<bool> OnAnimationSmash { get; set; }

    public Tile SmashedTile { get; private set; }

    public BoosterType Type => BoosterType.SHOVEL_AREA;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }

    public void Use(Tile tile)
    {
        transform.position = tile.transform.position;
        _animator.SetTrigger("Smash");
        SmashedTile = tile;
    }
    
    public void SmashTile(Tile tile)
    {
        transform.position = tile.transform.position;
        _animator.SetTrigger("Smash");
    }

    public void OnSmash()
    {
        // By default a delay follows the smash.
        var useDelay = true;
        // The delay is skipped for an explosive tile with no decoration.
        if (SmashedTile.IsExplosive && !SmashedTile.HasDecoration())
        {
            useDelay = false;
        }
        
        SmashedTile.Despawn(null, true, false, true, NeighbourDirection.SELF);
        _audioSource.Play();
        OnAnimationSmash?.Invoke(useDelay);
    }
}
