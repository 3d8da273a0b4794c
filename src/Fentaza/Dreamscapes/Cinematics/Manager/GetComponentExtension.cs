/*
 * Adds extension methods that return the components of type T found beneath a component, leaving
 * out any on the component's own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using static Slate.ActionClips.PlayAnimatorClip;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public static class GetComponentExtension
    {
        public static T[] GetComponentsOnlyInChildren<T>(this Component obj) where T : Component
        {
            // Inactive children are left out unless the overload with includeInactive is used.
            return GetComponentsOnlyInChildren<T>(obj, false);
        }

        public static T[] GetComponentsOnlyInChildren<T>(this Component obj, bool includeInactive) where T : Component
        {
            List<T> targetList = new List<T>();
            foreach (var target in obj.GetComponentsInChildren<T>(includeInactive))
            {
                // GetComponentsInChildren also returns matches on the object itself, and this
                // check drops them, so the result can be an empty array.
                if (target.gameObject != obj.gameObject)
                    targetList.Add(target);
            }
            return targetList.ToArray();
        }
    }
}
