/*
 * Result shape for consuming an inventory item: amounts received, keyed by string, plus an
 * inventory item.
 */
using System.Collections.Generic;
using mercApp.models.types;

namespace mercApp.core.actions {
    public class ConsumeInventoryItem {
        public class Result : AResult {
            public Dictionary<string, int> received;
            public Inventory.Item item;
        }
    }
}
