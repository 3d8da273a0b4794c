using System;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Inspector choice of a product id from the IAP catalog (IAPUtility.GetAllProductIdsFromIAPCatalog),
    /// with "None" first when includeNone is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class IAPProductCatalogAttribute : PropertyAttribute
    {
        public readonly bool includeNone;

        public IAPProductCatalogAttribute(bool includeNone)
        {
            this.includeNone = includeNone;
        }
    }
}
