/*
 * Inspector buttons for moving map layers between two EnvironmentMap components, looked up by
 * layerName in each map's MapLayersDictionary. MoveLayer hands a whole MapLayer to the target and
 * reparents its container. CopyExistingLayer merges the grid cells of the source layer into the
 * target's layer of the same name and reparents each cell's transform. TempFunction does a similar
 * merge, but into fixed layer names on the target, and it skips cells already used by the target's
 * "objects" layer. Each button first checks the source map, the layer key and the target map in
 * that order, and logs an error when a check fails.
 */
using UnityEngine;
using System.Linq;
using AdvancedInspector;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Com.LuisPedroFonseca.ProCamera2D;
using Pathfinding;
using System.Collections.Generic;
using Fentaza.Dreamscapes.Environment;

public class EnvironmentReferenceFixer : MonoBehaviour
{
    [SerializeField]
    private EnvironmentMap mapReference;

    [SerializeField]
    private EnvironmentMap mapTarget;

    [SerializeField]
    private string layerName;

    /// <summary>
    /// When true, a cell present in both layers takes the source's IsoTransform. When false, the
    /// destination keeps its own entry. Either way, the source transform is still reparented.
    /// </summary>
    [SerializeField]
    [Group("Copy Existing")]
    private bool overwriteExistingLayer;

    [Inspect]
    [Group("Move Layer")]
    public void MoveLayer()
    {
        if (mapReference == null)
        {
            Debug.LogError("Assign Map Reference (From) !");
            return;
        }

        if (!mapReference.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.LogError("No key found with layer name: " + layerName);
            return;
        }

        if (mapTarget == null)
        {
            Debug.LogError("Assign Map Target (To) !");
            return;
        }

        EnvironmentMap.MapLayer mapLayer = mapReference.MapLayersDictionary[layerName];
        
        // If the target already has the key, its entry is replaced and the source dictionary keeps
        // its entry too. Only the add branch removes the key from the source.
        if (mapTarget.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.Log("Map target already contains key " + layerName + ", overwriting");
            mapTarget.MapLayersDictionary[layerName] = mapLayer;
        }
        else
        {
            Debug.Log("No MapLayer found with key " + layerName + ", adding new one");
            mapTarget.MapLayersDictionary.Add(layerName, mapLayer);
            mapReference.MapLayersDictionary.Remove(layerName);
        }

        // This runs in both branches, so the scene hierarchy always follows the layer into the
        // target's LayersContainer.
        mapLayer.Container.SetParent(mapTarget.LayersContainer);
    }

    [Inspect]
    [Group("Copy Existing")]
    public void CopyExistingLayer()
    {
        if (mapReference == null)
        {
            Debug.LogError("Assign Map Reference (From) !");
            return;
        }

        if (!mapReference.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.LogError("No key found with layer name: " + layerName);
            return;
        }

        if (mapTarget == null)
        {
            Debug.LogError("Assign Map Target (To) !");
            return;
        }

        if (!mapTarget.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.LogError("Map Target doesn't contain key: " + layerName);
            return;
        }

        EnvironmentMap.MapLayer srcMapLayer = mapReference.MapLayersDictionary[layerName];
        EnvironmentMap.MapLayer destMapLayer = mapTarget.MapLayersDictionary[layerName];

        List<Int2> keyList = srcMapLayer.NewIsoTransforms.Keys.ToList();

        for (int i = 0; i < keyList.Count; i++)
        {
            Int2 key = keyList[i];
            IsoTransform newIsoTransform = srcMapLayer.NewIsoTransforms[key];

            // Example: the source has cells (0,0) and (1,0) and the destination has (0,0). Cell
            // (1,0) is added. Cell (0,0) is replaced only when overwriteExistingLayer is set, but
            // both transforms end up under the destination container.
            if (destMapLayer.NewIsoTransforms.ContainsKey(key))
            {
                if (overwriteExistingLayer)
                {
                    destMapLayer.NewIsoTransforms[key] = newIsoTransform;
                }
            }
            else
            {
                destMapLayer.NewIsoTransforms.Add(key, newIsoTransform);
            }
            
            // Passing true keeps each object's world position while its parent changes.
            newIsoTransform.transform.SetParent(destMapLayer.Container, true);
        }
    }

    [Inspect]
    public void TempFunction()
    {
        if (mapReference == null)
        {
            Debug.LogError("Assign Map Reference (From) !");
            return;
        }

        if (!mapReference.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.LogError("No key found with layer name: " + layerName);
            return;
        }

        if (mapTarget == null)
        {
            Debug.LogError("Assign Map Target (To) !");
            return;
        }

        if (!mapTarget.MapLayersDictionary.ContainsKey(layerName))
        {
            Debug.LogError("Map Target doesn't contain key: " + layerName);
        }

        EnvironmentMap.MapLayer srcMapLayer = mapReference.MapLayersDictionary[layerName];
        // The destination layer here is fixed by name on mapTarget, whatever layerName holds.
        // layerName only picks the source layer.
        EnvironmentMap.MapLayer destMapLayer = mapTarget.MapLayersDictionary["objects_castle_04"];
        EnvironmentMap.MapLayer mapLayerObject = mapTarget.MapLayersDictionary["objects"];

        List<Int2> keyList = srcMapLayer.NewIsoTransforms.Keys.ToList();

        for (int i = 0; i < keyList.Count; i++)
        {
            Int2 key = keyList[i];
            // A cell that already has an entry in the target's "objects" layer is skipped
            // entirely. It is not added, not replaced and not reparented.
            if (mapLayerObject.NewIsoTransforms.ContainsKey(key))
            {
                continue;
            }

            IsoTransform newIsoTransform = srcMapLayer.NewIsoTransforms[key];

            if (destMapLayer.NewIsoTransforms.ContainsKey(key))
            {
                if (overwriteExistingLayer)
                {
                    destMapLayer.NewIsoTransforms[key] = newIsoTransform;
                }
            }
            else
            {
                destMapLayer.NewIsoTransforms.Add(key, newIsoTransform);
            }

            newIsoTransform.transform.SetParent(destMapLayer.Container, true);
        }
    }
}
