using UnityEngine;

/// <summary>
/// Holder for decorate edit button markers. It has no behaviour of its own.
/// </summary>
public class DecorateEditButtonMarkerContainer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
