/*
 * Spawns pooled bonus bomb particles at this object's position and keeps a list of those still
 * flying. Each particle removes itself on landing, and when the list empties the game state
 * changes to ON_FINISHING.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class BonusBombSpawner : MonoBehaviour
{
    [Inject]
    private GameController _gameController;

    [Inject]
    private DiContainer _container;

    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;

    public GameObject bonusBombParticlePrefab;

    private List<BonusBombParticle> bonusBombParticles;

    private void Awake()
    {
        bonusBombParticles = new List<BonusBombParticle>();
    }

    public void SpawnBonusBombParticle(int index, Tile t)
    {
        var go = _dynamicPoolManager.SpawnObject(bonusBombParticlePrefab, transform.position);
        var bonusBombParticle = go.GetComponent<BonusBombParticle>();

        bonusBombParticle.transform.position = transform.position;
        bonusBombParticle.SetTarget(index, t);

        // The particle is tracked so RemoveBonusBombParticle can tell when every launched particle
        // has landed.
        bonusBombParticles.Add(bonusBombParticle);
    }

    public void RemoveBonusBombParticle(BonusBombParticle bbp)
    {
        bonusBombParticles.Remove(bbp);

        if (bonusBombParticles.Count == 0)
        {
            _gameController.ChangeGameState(GameState.ON_FINISHING);
        }
    }
}
