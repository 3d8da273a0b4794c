/*
 * Spawns a pooled explosion effect at this object's position. The prefab comes from the sibling
 * Tile when it has one. Otherwise defaultExplosionPrefab is used, and an error is logged if that
 * tile has entity data.
 */
using UnityEngine;

using Zenject;

public class ExplosionEffectSpawner : MonoBehaviour
{
	[Inject]
	DiContainer _container;

	[Inject(Id = "DynamicPoolExplosion")]
	DynamicPoolManager _dynamicPoolManager;

	private Tile tile;

	public GameObject defaultExplosionPrefab;


	void Awake()
	{
		tile = GetComponent<Tile>();
	}


	public void Explode()
	{
		GameObject explosionPrefab = defaultExplosionPrefab;

		if (tile.ExplosionEffectPrefab != null)
		{
			explosionPrefab = tile.ExplosionEffectPrefab;

		}
		else
		{
			if (tile.entityBehaviourData != null && tile.entityBehaviourData.entityData != null)
			{
				Debug.LogError("Null Explosion (Report To Morgan) : " + tile.entityBehaviourData.entityData.name + " " + tile.GetType());
			}
		}

		_dynamicPoolManager.SpawnObject(explosionPrefab, this.transform.position);
	}
}
