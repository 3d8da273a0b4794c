// Stand-in for Unity IAP (UnityEngine.Purchasing): the product catalog, read from the Resources file "IAPProductCatalog"
// ({"products": [{"id": ..., "type": 0, "defaultDescription": {"title": ..., "description": ...}, "googlePrice": {"num": 4.99}}]}).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        // The store console's side of the product (its listing and price), which the store stand-in answers with.
        internal string title;
        internal string description;
        internal decimal price;
    }

    public class ProductCatalog
    {
        readonly List<ProductCatalogItem> m_Products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts => m_Products;

        /// <summary>The catalog in Resources/IAPProductCatalog.json; empty when there is none.</summary>
        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            var file = Resources.Load<TextAsset>("IAPProductCatalog");
            if (file != null)
                foreach (var product in JObject.Parse(file.text)["products"] ?? new JArray())
                    catalog.m_Products.Add(new ProductCatalogItem
                    {
                        id = (string)product["id"],
                        type = (ProductType)((int?)product["type"] ?? 0),
                        title = (string)product["defaultDescription"]?["title"] ?? "",
                        description = (string)product["defaultDescription"]?["description"] ?? "",
                        price = (decimal?)product["googlePrice"]?["num"] ?? 0m,
                    });
            return catalog;
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The store's answer: unpaid (every purchase fails) unless a test sets Paid (until Engine.Reset).</summary>
    public static class Store
    {
        static Store() { Engine.Resetting += () => Paid = false; }

        public static bool Paid { get; set; }
    }
}
