/*
 * Adds a component with no fields or methods of its own to a GameObject.
 */
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment.Pathfinding
{
    public class WaypointNode : MonoBehaviour
    {

    }
}
