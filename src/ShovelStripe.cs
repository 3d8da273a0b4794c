/*
 * A stripe booster that moves onto a tile and plays Smash. OnSmash spawns a pooled
 * ShovelStripeRadius at the booster's position, resets it, and explodes it on the smashed tile's
 * grid cell. It always reports no delay. The Animator and AudioSource are fetched in Start.
 */
using System;
using UnityEngine;
using Zenject;

public class ShovelStripe : MonoBehaviour, IInGameBooster
{
    private Animator _animator;
    private AudioSource _audioSource;
    public GameObject ShovelStripeRadius;

    [Inject(Id = "DynamicPoolExplosion")] private DynamicPoolManager dynamicPoolManager;

    void Start()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }


    public Action<bool> OnAnimationSmash { get; set; }

    public Tile SmashedTile { get; private set; }

    public BoosterType Type => BoosterType.SHOVEL_STRIPE;

    public void Use(Tile tile)
    {
        transform.position = tile.transform.position;
        _animator.SetTrigger("Smash");
        SmashedTile = tile;
    }

    public void OnSmash()
    {
        var useDelay = false;
        _audioSource.Play();
        var stripe = dynamicPoolManager.SpawnObject(ShovelStripeRadius, transform.position)
            .GetComponent<ShovelStripeRadius>();
        stripe.ReInit();
        // No explosion data or swap pair is passed. A grid is given, so the radius never needs a
        // stripe tile to find its cell.
        stripe.Explode(null, SmashedTile.grid, null);
        OnAnimationSmash?.Invoke(useDelay);
    }
}
