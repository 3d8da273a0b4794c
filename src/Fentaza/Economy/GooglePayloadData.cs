using System;

namespace Fentaza.Economy {
    /// <summary>
    /// The Google Play payload of a receipt: the purchase data JSON and its signature, which the
    /// backend checks.
    /// </summary>
    [Serializable]
    public class GooglePayloadData
    {
        public string json;
        public string signature;
    }
}
