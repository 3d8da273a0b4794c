/*
 * Helpers around the default Unity IAP product catalog. One lists every product id in the catalog,
 * optionally preceded by a "None" sentinel. The other tests whether a bundle id is that sentinel.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

public static class IAPUtility
{
    public const string BUNDLE_ID_NONE = "None";

    public static List<string> GetAllProductIdsFromIAPCatalog(bool includeNone = false)
    {
        List<string> ids = new List<string>();
        ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();
        // Added before the catalog ids, so the sentinel comes first in the list.
        if (includeNone) ids.Add(BUNDLE_ID_NONE);

        foreach (ProductCatalogItem productCatalogItem in catalog.allProducts) ids.Add(productCatalogItem.id);

        return ids;
    }

    public static bool IsBundleNone(string bundleId)
    {
        // Exact, case-sensitive match; a null bundleId throws, since Equals is called on it.
        return bundleId.Equals(BUNDLE_ID_NONE);
    }
}
