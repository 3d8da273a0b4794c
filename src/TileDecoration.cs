/*
 * A decoration stacked on a tile, with hit points taken from its entity data and one sprite per hp
 * level. Each despawn removes one hp, spawns that level's explosion effect from a shared pool and
 * shows the next sprite. At zero hp the object is destroyed. Despawners that are explosive do
 * nothing unless the decoration data allows explosive damage.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class TileDecoration : MonoBehaviour
{
    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;

    private SpriteRenderer _spriteRenderer;
    private int _hp;
    [HideInInspector] public TileDecorationEntityData TileDecorationEntityData;

    public TileDecorationData tileDecorationData => TileDecorationEntityData.TileDecorationData;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetTileDecorationEntityData(TileDecorationEntityData tileDecorationEntityData, int index)
    {
        TileDecorationEntityData = tileDecorationEntityData;
        _hp = tileDecorationEntityData.Hp;

        if (_hp > 0)
        {
            // The sprite index is hp minus one, so hp 3 shows the third sprite. Each stack index
            // moves the decoration 0.1 further along negative z, so index 2 gives -0.2. At hp 0
            // both sprite and position stay unchanged.
            _spriteRenderer.sprite = tileDecorationData.tileDecorationSprite[_hp - 1];

            var deltaPosition = Vector3.zero;
            deltaPosition.z = -0.1f * index;
            transform.localPosition += deltaPosition;
        }
    }

    public void SetSortingLayer(int index)
    {
        _spriteRenderer.sortingOrder = index;
    }

    private void RefreshSprite()
    {
        if (tileDecorationData != null && _hp > 0)
        {
            _spriteRenderer.sprite = tileDecorationData.tileDecorationSprite[_hp - 1];
        }
    }

    /// <summary>
    /// Returns true only when this hit destroys the decoration; blocked hits, surviving hits and
    /// hits at zero hp return false.
    /// </summary>
    public bool Despawn(TileEntityData despawner)
    {
        if (despawner != null && despawner is ExplosiveTileEntityData && !tileDecorationData.destroyableByExplosive)
        {
            return false;
        }

        if (_hp > 0)
        {
            // The effect is picked for the hp before the decrement, so a hit at hp 2 spawns the hp
            // 2 effect.
            SpawnExplosionEffect();
            _hp--;
            if (_hp <= 0)
            {
                Destroy(gameObject);
                return true;
            }

            RefreshSprite();
        }

        return false;
    }

    public List<GameObject> GetAllPossibleExplosionEffect()
    {
        var returnList = new List<GameObject>();
        // One effect per remaining hp level from 1 to _hp; the list is empty at zero hp.
        for (var i = 1; i <= _hp; i++)
        {
            returnList.Add(tileDecorationData.GetExplosionForHp(i));
        }
        
        return returnList;
    }

    private void SpawnExplosionEffect()
    {
        _dynamicPoolManager.SpawnObject(tileDecorationData.GetExplosionForHp(_hp), transform.position);
    }
}
