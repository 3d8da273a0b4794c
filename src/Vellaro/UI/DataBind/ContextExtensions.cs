using UnityEngine;

namespace Vellaro.UI.DataBind
{
    public static class ContextExtensions
    {
        /// <summary>
        /// The nearest context of type T held by the object or one of its parents. When there is
        /// none, the object gets a new one, so a window's context exists from its first use.
        /// </summary>
        public static T GetContext<T>(this GameObject gameObject) where T : class, new()
        {
            foreach (ContextHolder holder in gameObject.GetComponentsInParent<ContextHolder>(true))
            {
                T context = holder.Context as T;
                if (context != null)
                    return context;
            }

            T created = new T();
            gameObject.AddComponent<ContextHolder>().Context = created;
            return created;
        }
    }
}
