using UnityEngine;

namespace Vellaro.UI.DataBind
{
    /// <summary>
    /// Holds the data context a bound view shows; views made for the items of a context collection
    /// each hold their item's context.
    /// </summary>
    public class ContextHolder : MonoBehaviour
    {
        public object Context;
    }
}
