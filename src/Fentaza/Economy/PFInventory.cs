/*
 * Read-only holder for a player's PlayFab item instances and virtual currency amounts keyed by
 * string. It keeps the given list and dictionary references rather than copies.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace Fentaza.Economy {
    public class PFInventory
    {
        public PFInventory(
            List<ItemInstance> items,
            Dictionary<string, int> virtualCurrencies
        ) {
            this.Items = items;
            this.VirtualCurrencies = virtualCurrencies;
        }

        public List<ItemInstance> Items { get; }

        public Dictionary<string, int> VirtualCurrencies { get; }
    }
}
