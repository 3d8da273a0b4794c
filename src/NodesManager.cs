/*
 * At Start, moves every child of the first AreaCount node containers under the single A* node
 * container, keeping their world positions. Nothing happens unless both references are assigned.
 */
using Pathfinding;
using SRF;
using System.Linq;
using UnityEngine;

public class NodesManager: MonoBehaviour
{
    [SerializeField] Transform[] nodesContainer;
    [SerializeField] Transform NodesContainerAStar;
    [SerializeField] int AreaCount = 4;

    void Start()
    {
        if(nodesContainer != null && NodesContainerAStar != null)
        {
            UnlockArea(AreaCount);
        }
    }

    void UnlockArea(int index)
    {
        // AreaCount must not exceed the number of entries in nodesContainer.
        for (int i = 0; i < index; i++)
        {
            Transform[] nd = nodesContainer[i].GetChildren().ToArray();
            for(int j = 0; j < nd.Length; j++)
            {
                nd[j].SetParent(NodesContainerAStar, true);
            }
        }
    }
}
