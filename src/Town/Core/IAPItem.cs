using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A thing the store sells: which unlock it is and its product id in the store.
    /// </summary>
    [Serializable]
    public struct IAPItem
    {
        public IAPItemType itemType;
        public string productId;
    }
}
