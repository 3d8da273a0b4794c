/*
 * Plays every child ParticleSystem of its prefab, switches the object off after activeTime
 * seconds, then calls OnDeactivate so a pool can reclaim it.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Fentaza.Dreamscape.Environment
{
    /// <summary>
    /// Holder for particle prefabs
    /// this will configure the lifetime of particle, and pool action
    /// </summary>
    public class ParticlesContainer : MonoBehaviour
    {
        [NonSerialized] public string Id;

        ParticleSystem[] particleSystems;
        /// <summary>
        /// Child systems are collected once, inactive ones included, and then cached.
        /// </summary>
        public ParticleSystem[] ParticleSystems{
            get{
                if (particleSystems == null){
                    particleSystems = GetComponentsInChildren<ParticleSystem>(true);
                }
                return particleSystems;
            }
        }

        public Action OnDeactivate;

        /// <summary>
        /// Seconds between Play and deactivation. The value is 2 unless it is set in the inspector.
        /// </summary>
        [SerializeField] float activeTime = 2f;
        
        public void Play()
        {
            gameObject.SetActive(true);
            // just activate everything
            for (int i = 0; i < ParticleSystems.Length; i++)
            {
                var item = ParticleSystems[i];
                item.gameObject.SetActive(true);
                item.Play();
            }
            StartCoroutine(CoDeactivate(activeTime));
        }

        IEnumerator CoDeactivate(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            
            // The object is switched off before OnDeactivate runs, so it is already inactive when
            // it returns to a pool.
            gameObject.SetActive(false);
            if (OnDeactivate != null) OnDeactivate();
        }

        /// <summary>
        /// Children start inactive, and Play switches them on.
        /// </summary>
        void Awake()
        {
            for (var i = 0; i < ParticleSystems.Length; i++)
            {
                ParticleSystems[i].gameObject.SetActive(false);
            }
        }
    }
    
}
