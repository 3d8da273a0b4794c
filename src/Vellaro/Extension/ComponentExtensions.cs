using UnityEngine;

namespace Vellaro.Extension
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// The component of type T on the same GameObject, added first when there is none.
        /// </summary>
        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            T found = component.GetComponent<T>();
            return found != null ? found : component.gameObject.AddComponent<T>();
        }

        public static bool HasComponent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.GetComponent<T>() != null;
        }

        /// <summary>
        /// Removes the first component of type T, if any; immediate destroys it now instead of at
        /// the end of the frame.
        /// </summary>
        public static void RemoveComponent<T>(this GameObject gameObject, bool immediate = false) where T : Component
        {
            T found = gameObject.GetComponent<T>();
            if (found == null)
                return;

            if (immediate)
                Object.DestroyImmediate(found);
            else
                Object.Destroy(found);
        }

        public static RectTransform rectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}
