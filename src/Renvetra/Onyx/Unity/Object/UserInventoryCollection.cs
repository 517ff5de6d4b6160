using System;
using System.Collections.Generic;
using Renvetra.Onyx.Market.Core.Responses.Data;

namespace Renvetra.Onyx.Unity.Object
{
    /// <summary>
    /// The items the user holds, as item ids with their quantities.
    /// </summary>
    [Serializable]
    public class UserInventoryCollection
    {
        public List<ContainedItems> Items;

        public UserInventoryCollection()
        {
            Items = new List<ContainedItems>();
        }
    }
}
