using System;
using System.Collections.Generic;

namespace Renvetra.Onyx.Unity.Object
{
    /// <summary>
    /// The regular shop: the item packs on sale.
    /// </summary>
    [Serializable]
    public class RegShopObject
    {
        public List<ItemPackRegObject> ItemPacks;

        public RegShopObject()
        {
            ItemPacks = new List<ItemPackRegObject>();
        }
    }
}
