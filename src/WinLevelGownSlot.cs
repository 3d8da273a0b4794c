/*
 * Adds one win-level gown slot under a container at start, when the win-level event is active and
 * its win count is not yet complete.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class WinLevelGownSlot : MonoBehaviour
{
    [Inject]
    private GlobalWinLevelRewardSystem globalWinLevelRewardSystem;

    [Inject]
    private DiContainer _container;

    public GameObject slotPrefab;
    public Transform objectContainer;

    private void Awake()
    {
        // Without an assigned container, the slot is placed under this object.
        if (objectContainer == null)
            objectContainer = transform;
    }

    /// <summary>
    /// The three checks run once in Start. Any of them failing leaves the container empty.
    /// </summary>
    void Start () 
    {
        if (slotPrefab == null)
        {
            return;
        }

        if (!globalWinLevelRewardSystem.IsEventActive)
        {
            return;
        }

        if (globalWinLevelRewardSystem.IsWinLevelCountCompleted())
        {
            return;
        }

        _container.InstantiatePrefab(slotPrefab, objectContainer);
    }	
}
