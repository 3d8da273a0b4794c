/*
 * Plays pooled particle effects by Id at a world position. A caller raises
 * ParticleEvent.PlayDefaultParticle, and an enabled ParticleManager picks it up. The manager
 * builds a ParticlePool from the injected ParticleDatabase on first use, takes an instance from
 * that pool and plays it at the position. When no idle instance exists, the pool instantiates the
 * prefab looked up by Id. It also hooks the container's OnDeactivate so the instance rejoins the
 * pool once it has finished.
 */
using UnityEngine;
/// <summary>
/// Database entry pairing an Id with a particle prefab. SetData replaces both values.
/// </summary>
public class ParticleData : ScriptableObject, IResourcesDataModel<GameObject>
{
    public string Id;
    public GameObject particle;

    public ParticleData(string id, GameObject particle)
    {
        Id = id;
        this.particle = particle;
    }

    public void SetData(string id, GameObject data)
    {
        Id = id;
        particle = data;
    }
}

[CreateAssetMenu(fileName = "ParticleDatabase", menuName = "Dreamscapes/Create Particle Database")]
public class ParticleDatabase : ResourcesDatabase<ParticleData, GameObject> { }

namespace Fentaza.Dreamscape.Environment.Particle
{
    using System.Collections.Generic;
    using Zenject;
    using UnityEngine;
    /// <summary>
    /// Receives play requests while enabled and serves them from one ParticlePool.
    /// </summary>
    public class ParticleManager : MonoBehaviour
    {
        [Inject] public ParticleDatabase particleDatabase;
        ParticlePool particlePool;
        bool initialized;

        private void OnEnable()
        {
            // The manager is subscribed only while enabled, so a disabled manager plays nothing.
            ParticleEvent.PlayDefaultParticleEvent += HandlePlayDefaultParticleHandler;
        }
        private void OnDisable()
        {
            ParticleEvent.PlayDefaultParticleEvent -= HandlePlayDefaultParticleHandler;
        }
        /// <summary>
        /// Creates the pool once, on the first play request.
        /// </summary>
        private void Init()
        {
            if (initialized == false)
            {
                particlePool = new ParticlePool(particleDatabase);
                initialized = true;
            }
        }
        void HandlePlayDefaultParticleHandler(string particleID, Vector3 position)
        {
            Init();
            // GetParticleObject returns a GameObject, so the ParticlesContainer is fetched from it
            // in order to play.
            var particle = particlePool.GetParticleObject(particleID);
            particle.gameObject.transform.position = position;
            particle.GetComponent<ParticlesContainer>().Play();
        }
    }

    public class ParticlePool
    {
        List<ParticlesContainer> pooledParticle;
        ParticleDatabase database;

        public ParticlePool(ParticleDatabase database)
        {
            this.database = database;
            pooledParticle = new List<ParticlesContainer>();
        }

        /// <summary>
        /// Searches linearly for an idle instance with a matching Id. A match is removed from the
        /// list so it cannot be handed out again while it plays.
        /// </summary>
        public GameObject GetParticleObject(string Id)
        {
            for (int i = 0; i < pooledParticle.Count; i++)
            {
                if (pooledParticle[i].Id == Id)
                {
                    var pooledObj = pooledParticle[i].gameObject;
                    pooledParticle.Remove(pooledParticle[i]);
                    return pooledObj;
                }
            }

            var obj = GameObject.Instantiate(database.GetItemById(Id).particle);
            var container = obj.GetComponent<ParticlesContainer>();
            container.Id = Id;
            // Each new instance adds itself back to the list every time it deactivates. The list
            // therefore holds only instances that have finished playing.
            container.OnDeactivate = () => { pooledParticle.Add(container); };

            return obj;
        }
    }

    public class ParticleEvent
    {
        public delegate void PlayDecorationParticleHandler(string particleID, Vector3 position);

        public static event PlayDecorationParticleHandler PlayDefaultParticleEvent;

        public static void PlayDefaultParticle(string particleID, Vector3 position)
        {
            // Does nothing when no manager is subscribed.
            if (PlayDefaultParticleEvent != null)
            {
                PlayDefaultParticleEvent(particleID, position);
            }
        }
    }

}
