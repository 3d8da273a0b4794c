using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes.Environment
{
    /// <summary>
    /// A character that walks to a point along a path.
    /// </summary>
    public interface ICharacterWalk
    {
        bool IsMoving { get; }
        float Speed { get; set; }
        UnityEvent OnWalkBegin { get; set; }
        UnityEvent OnWalkEnd { get; set; }

        void MoveTo(Transform target, Action<Path> onPathComplete = null);
        void MoveTo(Vector3 targetPos, Action<Path> onPathComplete = null);
    }
}
