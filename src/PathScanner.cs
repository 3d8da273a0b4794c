/*
 * Registers every IsoTransform under the path group with the pathfinding controller and then
 * rebuilds its grid, on Start unless scanOnStart is off.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

public class PathScanner : MonoBehaviour
{
    [SerializeField]
    private Transform _pathGroup;

    [Inject]
    private PathfindingController _pathfindingController;

    [SerializeField]
    private bool scanOnStart = true;

    private void Awake()
    {
        if (_pathGroup == null)
        {
            _pathGroup = GetComponent<Transform>();
        }
        // Falls back to a scene search when injection left the controller empty; OnValidate does
        // the same in the editor.
        if (_pathfindingController == null)
        {
            _pathfindingController = FindObjectOfType<PathfindingController>();
        }
    }

    private void OnValidate()
    {
        if (_pathfindingController == null)
        {
            _pathfindingController = FindObjectOfType<PathfindingController>();
        }
    }

    private void Start()
    {
        if (scanOnStart)
        {
            ScanTiles();
        }
    }

    public void ScanTiles()
    {
        // Walkables must be added before Scan; the search includes the group itself but skips
        // inactive children, and repeat calls add no duplicates.
        _pathfindingController.AddWalkables(_pathGroup.GetComponentsInChildren<IsoTransform>());
        _pathfindingController.Scan();
    }
}
