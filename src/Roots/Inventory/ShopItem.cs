/*
 * One shop entry in the UI. It shows the matching InventoryItem and forwards its button to
 * ShopManager by item type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Roots.Inventory {
public class ShopItem: MonoBehaviour {
    /// <summary>
    /// Assigned by ShopManager.LoadItems.
    /// </summary>
    [HideInInspector] public ShopManager manager;
    public InventoryItemType type;

    [Header("Fields")]
    [SerializeField] private TMP_Text
        _title;

    [SerializeField] private Image
        _thumbnail;

    [SerializeField] private TMP_Text
        _cost;

    [SerializeField] private Button
        _buyBTN;

    /// <summary>
    /// The cost turns green if the current roots cover it and red otherwise. The button stays
    /// usable until the item is marked purchased.
    /// </summary>
    public void UpdateContent(InventoryItem item, int cRoots) {
        _title.text = item.itemType.ToString();
        _thumbnail.sprite = item.thumbnail;
        _cost.text = item.cost.ToString();
        _buyBTN.interactable = !item.purchased;
        _cost.color = cRoots >= item.cost ? Color.green : Color.red;
    }

    public void PurchaseItem() {
        manager.PurchaseItem(type);
    }
}
}
