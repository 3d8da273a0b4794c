/*
 * An in-game booster that moves onto a tile, plays Smash, and in OnSmash despawns the tile
 * recorded by Use. It always reports no delay. SmashTile only moves and animates and leaves
 * SmashedTile unchanged.
 */
using System;
using UnityEngine;

public class HammerStripe : MonoBehaviour, IInGameBooster
{
    private Animator _animator;
    private AudioSource _audioSource;

    public Action<bool> OnAnimationSmash { get; set; }

    public Tile SmashedTile { get; private set; }
    
    public BoosterType Type => BoosterType.SHOVEL_STRIPE; 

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
        // Unlike the area hammer, this booster never asks for a delay after the smash.
        var useDelay = false;
        SmashedTile.Despawn(null, true, false, true, NeighbourDirection.SELF);
        _audioSource.Play();
        OnAnimationSmash?.Invoke(useDelay);
    }
    
}
