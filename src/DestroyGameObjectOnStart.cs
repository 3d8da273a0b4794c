/*
 * Destroys its own GameObject in Start, after destroyDelay seconds when that is positive and at
 * once otherwise.
 */
using UnityEngine;

public class DestroyGameObjectOnStart : MonoBehaviour {

    public float destroyDelay = 1f;
	
	void Start () {
        if (destroyDelay > 0f)
        {
            Destroy(this.gameObject,destroyDelay);
        }
        else
        {
            Destroy(this.gameObject);
        }
        
    }
}
