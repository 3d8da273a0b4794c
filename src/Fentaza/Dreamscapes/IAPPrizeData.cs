using System;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// A store product and the items buying it gives; IAPSuccessSignal carries it.
    /// </summary>
    [Serializable]
    public class IAPPrizeData
    {
        public string productId;
        public IAPPrize[] iapPrizes = new IAPPrize[0];
    }
}
