/*
 * An area booster that moves onto a tile and plays Smash. OnSmash spawns a pooled explosion at the
 * booster's position and runs its ShovelAreaRadius with a range of 3 around the smashed tile's
 * grid cell. It reports whether a delay should follow. The Animator and AudioSource are fetched in
 * Start, so Use needs Start to have run.
 */
using System;
using UnityEngine;
using Zenject;

public class ShovelArea : MonoBehaviour, IInGameBooster
{
    private Animator _animator;
    private AudioSource _audioSource;
    public GameObject ExplosionPrefab;

    [Inject(Id = "DynamicPoolExplosion")] private DynamicPoolManager dynamicPoolManager;

    void Start()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
    }


    public Action<bool> OnAnimationSmash { get; set; }

    public Tile SmashedTile { get; private set; }

    public BoosterType Type => BoosterType.SHOVEL_AREA;


    public void Use(Tile tile)
    {
        transform.position = tile.transform.position;
        _animator.SetTrigger("Smash");
        SmashedTile = tile;
    }

    public void OnSmash()
    {
        var useDelay = true;
        // The delay is skipped only for an explosive tile with no decoration.
        if (SmashedTile.IsExplosive && !SmashedTile.HasDecoration())
        {
            useDelay = false;
        }

        _audioSource.Play();
        var expClone = dynamicPoolManager.SpawnObject(ExplosionPrefab, transform.position);
        var expR = expClone.GetComponent<ShovelAreaRadius>();
        // The pooled instance is reset before it explodes.
        expR.ReInit();
        // Range is measured in grid distance from the smashed cell. Here it reaches 3 cells out.
        expR.Explode(SmashedTile.grid, 3);
        OnAnimationSmash?.Invoke(useDelay);
    }
}
