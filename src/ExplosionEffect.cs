/*
 * Destroys its game object destroyDelay seconds after it starts.
 */
using UnityEngine;
using Zenject;

public class ExplosionEffect : MonoBehaviour {
    public float destroyDelay = 0.25f;

    void Start() {
        float delay = 0f;

        Destroy(this.gameObject, delay + destroyDelay);        
    }
}
