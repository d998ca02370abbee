/*
 * A data asset holding the player's root currency and the list of shop items; ShopManager loads it
 * from Resources and changes it on purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Roots.Inventory {
[Serializable]
public class InventoryItem {
    public InventoryItemType itemType;
    public Sprite thumbnail;
    public int cost;
    /// <summary>
    /// When false, buying the item sets purchased, which disables its buy button.
    /// </summary>
    public bool multiPuchaseable;
    public bool purchased;
}

[CreateAssetMenu(fileName = "inventory", menuName = "Roots/inventory", order = 0)]
public class InventorySO: ScriptableObject {
    public int rootCount;
    public List<InventoryItem> itemList;
}
}
