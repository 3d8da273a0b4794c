using System;
using System.Collections.Generic;
using System.Linq;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Pathfinding;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(GridGraph))]
public class PathfindingController : MonoBehaviour
{
    [Inject]
    private GridGraph _gridGraph;

    private void Awake()
    {
        if (_gridGraph == null)
        {
            _gridGraph = GetComponent<GridGraph>();
        }
    }

    private void OnValidate()
    {
        if (_gridGraph == null)
        {
            _gridGraph = GetComponent<GridGraph>();
        }
    }

    /// <summary>
    /// Scans the grid, note that this needs to be called after walkables are added for pathfinding to work
    /// </summary>
    public void Scan()
    {
        _gridGraph.UpdateGraph();
    }

    /// <summary>
    /// Adds multiple walkables to the grid
    /// </summary>
    /// <param name="walkables"></param>
    public void AddWalkables(IEnumerable<IsoTransform> walkables)
    {
        // Each tile goes through the single-tile overload, so the duplicate check applies here
        // too.
        foreach (var walkable in walkables)
        {
            AddWalkables(walkable);
        }
    }

    /// <summary>
    /// Adds a walkable tiles to the grid
    /// </summary>
    /// <param name="walkableTile"></param>
    public void AddWalkables(IsoTransform walkableTile)
    {
        // Duplicates are skipped, so rescanning the same tiles leaves the walkable set unchanged.
        if (!_gridGraph.Walkables.Contains(walkableTile))
        {
            _gridGraph.Walkables.Add(walkableTile);
        }
    }

    /// <summary>
    /// Picks a random walkable tile and returns its position. An empty grid or any failure yields
    /// Vector3.zero, which PathSeeker treats as "no target", so a tile at the origin is never
    /// chosen.
    /// </summary>
    public Vector3 SearchNewPath()
    {
        try
        {
            if (_gridGraph.Walkables.Count > 0)
            {
                var randomIdx = UnityEngine.Random.Range(0, _gridGraph.Walkables.Count);
                // Builds a new array on every call, only to index into it.
                return _gridGraph.Walkables.ToArray()[randomIdx].Position;
            }
            else
            {
                return Vector3.zero;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            return Vector3.zero;
        }
    }
}
