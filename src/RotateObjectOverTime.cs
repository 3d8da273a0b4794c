/*
 * Spins this object around Z at a rate chosen once at Start, between the min and max speeds, in
 * degrees per second.
 */
using UnityEngine;

public class RotateObjectOverTime : MonoBehaviour
{
    public float minRotationSpeed;
    public float maxRotationSpeed;

    private Vector3 rotation;

    private void Start()
    {
        rotation = Vector3.zero;
        rotation.z = Random.Range(minRotationSpeed, maxRotationSpeed);
    }

    private void Update()
    {
        // Scaled by deltaTime so the rate holds at any frame rate.
        transform.Rotate(rotation * Time.deltaTime);
    }
}
