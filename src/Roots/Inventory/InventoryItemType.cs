using System;

namespace Roots.Inventory {
/// <summary>
/// Axe is 0 because ShopManager.PurchaseItem reads default(InventoryItemType) as the third weapon.
/// </summary>
[Serializable]
public enum InventoryItemType {
    Axe = 0,
    Shovel = 1,
    FartCannon = 2,
    Booster = 3,
    Healthpack = 4,
}
}
